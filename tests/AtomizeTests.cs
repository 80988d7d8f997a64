/*
 * Drives the click on a red cube that has a blue child two units above it, then checks the
 * AtomizerPlayer's particles, the renderers' enabled flags and the finish count. Most tests step
 * GameObject.RunFrame in quarter seconds, so a test of n seconds runs n * 4 frames. The nested
 * Script lets a test fix the effect group and counts OnFinish calls. The stub's list of every
 * GameObject is static and never shrinks, so objects from earlier tests stay in it and get Update
 * calls on later frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the engine's state is shared.
public class AtomizeTests
{
    // The script, playing Group where it is set.
    class Script : AtomizeOnClickJavascript
    {
        public AtomizerEffectGroup Group;
        public int Finishes;
        /// <summary>
        /// A null Group falls back to the base class's choice, which the random-group test relies
        /// on.
        /// </summary>
        public override AtomizerEffectGroup GetRandomEffect() => Group ?? base.GetRandomEffect();

        public override void OnFinish()
        {
            Finishes++;
            base.OnFinish();
        }
    }

    // A red cube with a blue child above it.
    static (Script script, Renderer cube, Renderer child) Build()
    {
        GameObject cube = new GameObject("Cube"), child = new GameObject("Child");
        child.transform.SetParent(cube.transform);
        return (cube.AddComponent<Script>(), Draw(cube, 0, new Color(1, 0, 0, 1)), Draw(child, 2, new Color(0, 0, 1, 1)));
    }

    static Renderer Draw(GameObject gameObject, float y, Color colour)
    {
        Renderer renderer = gameObject.AddComponent<Renderer>();
        renderer.bounds = new Bounds(new Vector3(0, y, 0), new Vector3(1, 1, 1));
        renderer.material.color = colour;
        return renderer;
    }

    /// <summary>
    /// Takes the first player found on the object or its descendants, and throws
    /// IndexOutOfRangeException if the click added none.
    /// </summary>
    static AtomizerPlayer Player(Component script) => script.gameObject.GetComponentsInChildren<AtomizerPlayer>(true)[0];

    /// <summary>
    /// A tolerance of 1e-3 absorbs the float error that builds up over many per-frame deltas.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f);

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ClickHidesRenderersAndTakesParticlesFromEachEnabledOne(bool childEnabled)
    {
        var (script, cube, child) = Build();
        child.enabled = childEnabled;
        script.OnMouseUpAsButton();
        Assert.False(cube.enabled || child.enabled);
        AtomizerParticle[] particles = Player(script).Particles;
        Assert.Contains(particles, particle => particle.Colour.r == 1);
        // A disabled child renderer must give no blue particles, while its enabled flag is still
        // expected to be false after the click.
        Assert.Equal(childEnabled, particles.Any(particle => particle.Colour.b == 1));
    }

    [Theory]
    [InlineData(true, 2)]
    [InlineData(false, 3)]
    public void CombinedOrChainedEffectsAddUpAndShowTheRenderersOnceAtTheirEnd(bool combine, int seconds)
    {
        var (script, cube, child) = Build();
        // PercolationTime is left at 0, so each particle falls PercolationSpeed times the elapsed
        // time. The particles start at mean y 1 (cube at 0, child at 2) and fall 1 + 2 units,
        // giving -2. Combined, both effects end within 2 s; chained, they end after 1 + 2 = 3 s.
        Percolate first = new Percolate { PercolationSpeed = 1, Duration = 1 }, second = new Percolate { PercolationSpeed = 1, Duration = 2 };
        AtomizerEffectGroup group = Atomizer.CreateEffectGroup();
        script.Group = combine ? group.Combine(first).Combine(second) : group.Chain(first).Chain(second);
        script.OnMouseUpAsButton();
        AtomizerParticle[] particles = Player(script).Particles;
        // The renderers must stay hidden up to the last frame of the effects.
        for (int frame = 0; frame < seconds * 4; frame++)
        {
            Assert.False(cube.enabled || child.enabled);
            GameObject.RunFrame(0.25f);
        }
        Assert.True(cube.enabled && child.enabled);
        Assert.Equal(-2, particles.Average(particle => particle.Position.y), 3);
        // One frame past the end, OnFinish must have run exactly once.
        GameObject.RunFrame(0.25f);
        Assert.Equal(1, script.Finishes);
    }

    [Fact]
    public void RandomGroupsHoldUpToThreeEffectsInOneStepOrAStepEachAndAnEmptyOneEndsOnTheNextFrame()
    {
        // Fifty seeds cover many random choices; each expects 0 to 3 effects, either all in one
        // step or one per step.
        for (int seed = 0; seed < 50; seed++)
        {
            var (script, cube, child) = Build();
            script.MaxEffects = 12;
            Random.InitState(seed);
            script.OnMouseUpAsButton();
            var steps = Player(script).Group.Steps;
            int count = steps.Sum(step => step.Count);
            Assert.InRange(count, 0, 3);
            Assert.True(steps.Count == 1 || steps.Count == count);
            GameObject.RunFrame(0.01f);
            Assert.Equal(count == 0, cube.enabled && child.enabled);
        }
    }

    // Plays the effect alone, then checks each particle.
    static void Check(AtomizerEffect effect, float seconds, System.Action<AtomizerParticle[], AtomizerParticle[], int> rule)
    {
        Script script = Build().script;
        script.Group = Atomizer.CreateEffectGroup().Chain(effect);
        script.OnMouseUpAsButton();
        // now is the player's own array, which the effects change in place; start is a copy taken
        // before any frame.
        AtomizerParticle[] now = Player(script).Particles, start = (AtomizerParticle[])now.Clone();
        for (int frame = 0; frame < seconds * 4; frame++)
        {
            GameObject.RunFrame(0.25f);
        }
        for (int i = 0; i < now.Length; i++)
        {
            rule(start, now, i);
        }
    }

    [Fact]
    public void EachEffectPlayedAloneEndsAsItsRuleSays()
    {
        // The centre is the mean of all 128 particles: 64 at y 0 and 64 at y 2.
        Vector3 centre = new Vector3(0, 1, 0), point = new Vector3(3, 0, 0);
        // Colours are compared as Color32, so float error smaller than half a byte step is not a
        // failure.
        Color32 green = new Color(0, 1, 0, 1), orange = new Color(1, 0.5f, 0, 1);
        // Source is the screen's top-right corner, world point (4, 3). With SmolderSpeed 1 the
        // farthest particle is reached at 1 s, so Duration is 1 + 1 + 1 = 3 s.
        Smolder Smolder() => new Smolder { SmolderColour = orange, EndColour = green, SmolderDuration = 1, BurntDuration = 1, Smoothness = 0.5f, DispersionForce = 1, SmolderSpeed = 1, Source = new Vector3(800, 600, 0) };
        Check(new Disintegrate { Duration = 1, FadeColour = green }, 2, (start, now, i) =>
        {
            // Disintegrate at full time moves p to p + (p - centre), which is 2p - centre.
            Near(start[i].Position * 2 - centre, now[i].Position);
            Assert.Equal(green, (Color32)now[i].Colour);
        });
        // Particle i starts falling at i / 128 s and falls at speed 2 until 2 s; for example,
        // particle 64 starts at 0.5 s and falls 3 units.
        Check(new Percolate { PercolationTime = 1, PercolationSpeed = 2, Duration = 2 }, 3, (start, now, i) => Near(start[i].Position - new Vector3(0, 2 * (2 - i / 128f), 0), now[i].Position));
        Check(new SwapColours { Duration = 1 }, 2, (start, now, i) => Assert.Equal((Color32)start[127 - i].Colour, (Color32)now[i].Colour));
        Check(new Vacuum { VacuumPoint = point, MoveSpeed = 1, Duration = 1 }, 2, (start, now, i) => Near(Vector3.MoveTowards(start[i].Position, point, 1), now[i].Position));
        // At progress 1 the offset from the centre is at scale 1, so StartScale drops out and each
        // particle only shifts by point - centre.
        Check(new Warp { WarpTime = 1, TargetPoint = point, StartScale = 3 }, 2, (start, now, i) => Near(start[i].Position + point - centre, now[i].Position));
        // The nearest particle has smoldered when the burning reaches the farthest.
        Check(Smolder(), 1, (start, now, i) => Assert.Equal(i == 127 ? orange : (Color32)start[i].Colour, (Color32)(i == 0 || i == 127 ? now : start)[i].Colour));
        // After 4 s each particle has risen DispersionForce times BurntDuration, which is 1. With
        // Smoothness 0.5 the last blend gets progress 1, which gives EndColour in full.
        Check(Smolder(), 4, (start, now, i) =>
        {
            Near(start[i].Position + new Vector3(0, 1, 0), now[i].Position);
            Assert.Equal(green, (Color32)now[i].Colour);
        });
        foreach (AtomizerEffect effect in new AtomizerEffect[] { new BreakAndReform { BreakApartSpeed = 2, BreakPhaseDuration = 1, ReformPhaseDuration = 1 }, new Pulse { PulseLength = 0.5f, PulseStrength = 1, Duration = 2 }, new Jiggle { Duration = 1, Noise = 0.5f } })
        {
            // These three end where they started: BreakAndReform's lerp reaches the start at t =
            // 1, Pulse's sine is 0 at 2 s, and Jiggle adds nothing once its Duration has passed.
            Check(effect, 3, (start, now, i) => Near(start[i].Position, now[i].Position));
        }
    }
}
