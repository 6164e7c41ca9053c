using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button of the skin shop: its picture, its price and the button itself.
/// </summary>
public class StarSkins : MonoBehaviour
{
    public Image m_Image;
    public Text m_PriceText;
    public Button m_Btn;
}
