/*
 * Builds star, platform and particle-trail objects straight into a loaded scene, without the start
 * screen, and checks their animations and particle settings by advancing time with Host.Wait and
 * Host.Step. Node creates every part as a RectTransform object under a given parent. GameTrail
 * lays out a level the way the trail expects to find its star. Each test calls Scene.Load before
 * building anything.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 16-18: level parts, built the way a level holds them.
/// </summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Creates a named object with a RectTransform and parents it while keeping its local values; a
    /// null parent leaves it at the root. An existing component of the asked type is returned
    /// rather than added again, so asking for RectTransform gives the one the constructor made.
    /// </summary>
    private static T Node<T>(string name, Transform parent) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    [Fact]
    public void StarIdlesThenPopsShrinksAndDeactivates()
    {
        Scene.Load(m_Save);
        Star star = Node<Star>("Star", null);
        CircleCollider2D collider = star.gameObject.AddComponent<CircleCollider2D>();
        ParticleSystem particle = star.gameObject.AddComponent<ParticleSystem>();
        Image light = Node<Image>("Light", star.transform);
        RectTransform body = Node<Image>("Body", star.transform).rectTransform;

        // After one second of idling the body has turned 120 degrees around z and the light has
        // faded below full alpha.
        star.StarIdleAnim();
        Host.Wait(1f);
        Assert.Equal(120f, body.localRotation.eulerAngles.z, 0);
        Assert.True(light.color.a < 1);

        // Collecting the star at once disables its collider, starts its particles and drops its
        // scale to 0.5. By 0.5 s the scale has grown to 1.5, and the object is deactivated only
        // after a further 0.25 s.
        star.GetStarAnim();
        Assert.False(collider.enabled);
        Assert.True(particle.isPlaying);
        Assert.Equal(0.5f, star.transform.localScale.x);
        Host.Wait(0.5f);
        Assert.Equal(1.5f, star.transform.localScale.x, 2);
        Assert.True(star.gameObject.activeSelf);
        Host.Wait(0.25f);
        Assert.False(star.gameObject.activeSelf);
    }

    [Fact]
    public void StopAnimKillsTheIdleLoop()
    {
        Scene.Load(m_Save);
        Star star = Node<Star>("Star", null);
        Node<Image>("Light", star.transform);
        RectTransform body = Node<Image>("Body", star.transform).rectTransform;
        star.StarIdleAnim();
        Host.Wait(0.5f);

        // The angle is taken after StopAnim, so the assert checks that the body does not turn at
        // all in the next half second.
        star.StopAnim();
        float angle = body.localRotation.eulerAngles.z;
        Host.Wait(0.5f);

        Assert.Equal(angle, body.localRotation.eulerAngles.z);
    }

    [Fact]
    public void TwoPlatformTransitionsRestoreTheStart()
    {
        Scene.Load(m_Save);
        PlatformBase platform = Node<PlatformBase>("Platform", null);
        Image image = platform.gameObject.AddComponent<Image>();
        Collider2D collider = platform.gameObject.AddComponent<CircleCollider2D>();
        platform.m_Graphics = new[] { image };
        platform.m_Colliders = new[] { collider };

        // Transition toggles state: the first call disables the colliders and fades the graphics
        // to alpha 0.25, and the second re-enables them at alpha 1.
        platform.Transition();
        Assert.False(collider.enabled);
        Assert.Equal(0.25f, image.color.a);

        platform.Transition();
        Assert.True(collider.enabled);
        Assert.Equal(1f, image.color.a);
    }

    /// <summary>
    /// A level's star: its graphic at child 0 of the trail's grandparent.
    /// </summary>
    private static (ParticleBase Trail, RectTransform Star, ParticleSystem[] Systems) GameTrail(int index, int systems)
    {
        // Creating StarGraphic before TrailRoot is what puts it at child 0 of Level.
        RectTransform level = Node<RectTransform>("Level", null);
        RectTransform star = Node<Image>("StarGraphic", level).rectTransform;
        ParticleBase trail = Node<ParticleBase>("Trail", Node<RectTransform>("TrailRoot", level));
        trail.m_ParticleIndex = index;
        trail.m_RotateWithGraphic = true;
        // Every system starts at 20 per second over time, so the tests can see which systems Init
        // moves to emission over distance.
        ParticleSystem[] particles = Enumerable.Range(0, systems).Select(i => Node<ParticleSystem>("Particle" + i, trail.transform)).ToArray();
        foreach (ParticleSystem particle in particles)
        {
            ParticleSystem.EmissionModule emission = particle.emission;
            emission.rateOverTime = 20f;
        }
        return (trail, star, particles);
    }

    [Fact]
    public void GameTrailSetsSpacesAndEmissionAndFollowsTheStar()
    {
        Scene.Load(m_Save);
        (ParticleBase trail, RectTransform star, ParticleSystem[] systems) = GameTrail(2, 2);

        // With index 2 and two systems, Init puts both in world space but moves only the first
        // system's rate of 20 from time to distance; the second keeps 20 over time.
        trail.Init(ParticleType.Game);

        Assert.Equal(ParticleSystemSimulationSpace.World, systems[0].main.simulationSpace);
        Assert.Equal(ParticleSystemSimulationSpace.World, systems[1].main.simulationSpace);
        Assert.Equal(0f, systems[0].emission.rateOverTime.constant);
        Assert.Equal(20f, systems[0].emission.rateOverDistance.constant);
        Assert.Equal(20f, systems[1].emission.rateOverTime.constant);

        // The trail's world rotation picks up the star graphic's 45 degrees only after a frame has
        // run.
        star.localRotation = Quaternion.Euler(0, 0, 45);
        Host.Step();
        Assert.Equal(45f, trail.transform.rotation.eulerAngles.z, 2);

        // Only the second system switches to custom space, with the star graphic as that space.
        trail.ChangeTrailComponentToCustomTrans(star);
        Assert.Equal(ParticleSystemSimulationSpace.Custom, systems[1].main.simulationSpace);
        Assert.Same(star, systems[1].main.customSimulationSpace);

        trail.SetPlayOnAwake(1);
        Assert.True(systems[1].main.playOnAwake);
        // The trails module reads the live system, so it shows the effect of each call.
        // SetTrailSimulationSpace leaves worldSpace off while trails are disabled and sets it once
        // they are enabled.
        ParticleSystem.TrailModule trails = systems[1].trails;
        trail.SetTrailSimulationSpace(1, true);
        Assert.False(trails.worldSpace);
        trails.enabled = true;
        trail.SetTrailSimulationSpace(1, true);
        Assert.True(trails.worldSpace);
    }

    [Fact]
    public void TrailRulesRefuseBadSpacesAndKeepUnlistedIndices()
    {
        Scene.Load(m_Save);
        (ParticleBase trail, _, ParticleSystem[] systems) = GameTrail(8, 2);
        trail.Init(ParticleType.Game);

        // Index 8 has no rule in Init, so system 0 stays in local space with its rate of 20 over
        // time.
        Assert.Equal(ParticleSystemSimulationSpace.Local, systems[0].main.simulationSpace);
        Assert.Equal(20f, systems[0].emission.rateOverTime.constant);
        // SetSimulationSpace reports false and changes nothing in three cases: Custom is asked
        // for, index 2 is given when only 0 and 1 exist, or the value is 3, which the enum does
        // not define.
        Assert.False(trail.SetSimulationSpace(0, ParticleSystemSimulationSpace.Custom));
        Assert.Equal(ParticleSystemSimulationSpace.Local, systems[0].main.simulationSpace);
        Assert.False(trail.SetSimulationSpace(2, ParticleSystemSimulationSpace.World));
        Assert.False(trail.SetSimulationSpace(0, (ParticleSystemSimulationSpace) 3));

        // Toggling twice brings the emission back to where it started, with no rate over distance.
        trail.ToggleEmissionModule(0);
        trail.ToggleEmissionModule(0);
        Assert.Equal(0f, systems[0].emission.rateOverDistance.constant);
    }
}
