// Plays the Unity player: loads the scene, runs frames at 60 a second and turns each line of
// standard input into the player's input (see README).
using UnityEngine;
using UnityEngine.UI;

// The first argument names the folder that becomes persistentDataPath (default "save"), so coins,
// bought skins and settings saved in one run are read back by the next run that uses the same
// folder.
Scene.Load(args.Length > 0 ? args[0] : "save");
Host.Step();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Splitting into at most two words keeps everything after the first space as one argument, so
    // "show Btn Start" looks up "Btn Start"; a blank line gives no words, FirstOrDefault returns
    // null and the null case ignores it.
    string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    string argument = words.Length > 1 ? words[1].Trim() : null;
    switch (words.FirstOrDefault())
    {
        case "tap":
            string[] target = argument.Split(' ');
            // "tap StarSkinBtn 2" passes the name StarSkinBtn with 2; with no number, 0 is passed.
            if (!Host.Tap(target[0], target.Length > 1 ? int.Parse(target[1]) : 0))
            {
                Console.WriteLine("> nothing to tap: " + argument);
            }
            break;
        // This guarded case must come before the plain gui case. With no label it prints every
        // entry of Host.GuiLines, each prefixed "> ", and a label goes to Host.Gui instead.
        case "gui" when argument == null:
            Console.WriteLine(string.Join(Environment.NewLine, Host.GuiLines.Select(l => "> " + l)));
            break;
        case "gui":
            if (!Host.Gui(argument))
            {
                Console.WriteLine("> no IMGUI control: " + argument);
            }
            break;
        case "wait":
            // Parsing with the invariant culture reads "0.5" the same way on machines whose
            // culture uses a decimal comma.
            Host.Wait(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
            break;
        case "show":
            // Only the first object with exactly this name is shown, even if others share it.
            GameObject found = Host.Objects.FirstOrDefault(o => o.name == argument);
            Console.WriteLine(found == null ? "> no object: " + argument : Describe(found.transform, "> "));
            break;
        case null:
            break;
        default:
            Console.WriteLine("> commands: tap NAME [N], gui [LABEL], wait SECONDS, show NAME");
            break;
    }
}

// Builds one line per object in the subtree: the object's own line comes first, then its
// children's lines, each level indented two more spaces. For example, "> Canvas …" is followed by
// ">   WindowPanel …".
static string Describe(Transform trans, string indent)
{
    List<string> parts = new List<string> { indent + trans.gameObject.name, trans.gameObject.activeSelf ? "active" : "inactive" };
    if (trans is RectTransform rect)
    {
        parts.Add("pos " + rect.anchoredPosition);
    }
    parts.Add("scale " + trans.localScale);
    // Only the z angle is shown, with at most one decimal, because UI objects turn in the screen
    // plane.
    parts.Add($"rot {trans.localRotation.eulerAngles.z:0.#}");
    Graphic graphic = trans.GetComponent<Graphic>();
    if (graphic is Text text)
    {
        // Newlines are escaped so that multi-line text stays on the object's single output line.
        parts.Add($"text \"{text.text.Replace("\n", "\\n")}\"");
    }
    if (graphic is Image image)
    {
        parts.Add("sprite " + (image.sprite == null ? "none" : image.sprite.name));
    }
    if (graphic != null)
    {
        parts.Add($"alpha {graphic.color.a:0.##} raycast {graphic.raycastTarget} enabled {graphic.enabled}");
    }
    if (trans.GetComponent<ParticleSystem>() is ParticleSystem particle)
    {
        parts.Add("playing " + particle.isPlaying);
    }
    IEnumerable<string> children = Enumerable.Range(0, trans.childCount).Select(i => Describe(trans.GetChild(i), indent + "  "));
    return string.Join(Environment.NewLine, children.Prepend(string.Join(" ", parts)));
}
