using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>Drifts the particles out from the centre while they fade to FadeColour.</summary>
public class Disintegrate : AtomizerEffect
{
    public Color FadeColour;

    protected override void Change(ref AtomizerParticle state, int i, float time)
    {
        state.Position += (state.Position - Centre) * (time / Duration);
        state.Colour = Color.Lerp(state.Colour, FadeColour, time / Duration);
    }
}

/// <summary>Each particle starts falling at its own moment within PercolationTime.</summary>
public class Percolate : AtomizerEffect
{
    public float PercolationTime, PercolationSpeed;

    protected override void Change(ref AtomizerParticle state, int i, float time) => state.Position.y -= PercolationSpeed * Math.Max(0, time - PercolationTime * i / Start.Length);
}

/// <summary>Flies the particles out from the centre, then brings each back.</summary>
public class BreakAndReform : AtomizerEffect
{
    public float BreakApartSpeed, BreakPhaseDuration, ReformPhaseDuration;
    public override float Duration => BreakPhaseDuration + ReformPhaseDuration;

    protected override void Change(ref AtomizerParticle state, int i, float time)
    {
        Vector3 broken = state.Position + (state.Position - Centre).normalized * BreakApartSpeed * Math.Min(time, BreakPhaseDuration);
        state.Position = Vector3.Lerp(broken, state.Position, (time - BreakPhaseDuration) / ReformPhaseDuration);
    }
}

public enum ColourSwapMode
{
    Both
}

/// <summary>Swaps colours in pairs: the first with the last, and so on inwards.</summary>
public class SwapColours : AtomizerEffect
{
    public ColourSwapMode ColourSwapMode;

    protected override void Change(ref AtomizerParticle state, int i, float time) => state.Colour = Color.Lerp(state.Colour, Start[Start.Length - 1 - i].Colour, time / Duration);
}

/// <summary>Every PulseLength swells the particles out from the centre by PulseStrength and back.</summary>
public class Pulse : AtomizerEffect
{
    public float PulseLength, PulseStrength;

    protected override void Change(ref AtomizerParticle state, int i, float time) => state.Position = Centre + (state.Position - Centre) * (1 + PulseStrength * MathF.Abs(MathF.Sin(MathF.PI * time / PulseLength)));
}

/// <summary>Draws the particles straight to VacuumPoint at MoveSpeed.</summary>
public class Vacuum : AtomizerEffect
{
    public Vector3 VacuumPoint;
    public float MoveSpeed;

    protected override void Change(ref AtomizerParticle state, int i, float time) => state.Position = Vector3.MoveTowards(state.Position, VacuumPoint, MoveSpeed * time);
}

/// <summary>Carries the centre to TargetPoint while the spacing shrinks from StartScale times to its own.</summary>
public class Warp : AtomizerEffect
{
    public float WarpTime, StartScale;
    public Vector3 TargetPoint;
    public override float Duration => WarpTime;

    protected override void Change(ref AtomizerParticle state, int i, float time)
    {
        float progress = time / WarpTime;
        state.Position = Vector3.Lerp(Centre, TargetPoint, progress) + (state.Position - Centre) * (StartScale + (1 - StartScale) * progress);
    }
}

/// <summary>Burns out from the screen point Source: each particle smolders, then burns out as it rises.</summary>
public class Smolder : AtomizerEffect
{
    public Color32 SmolderColour, BurntColour, EndColour;
    public float SmolderDuration, BurntDuration, Smoothness, DispersionForce, SmolderSpeed;
    public Vector3 Source;
    float[] reached;
    public override float Duration => 1 / SmolderSpeed + SmolderDuration + BurntDuration;

    protected override void Change(ref AtomizerParticle state, int i, float time)
    {
        if (reached == null)
        {
            float[] distances = Start.Select(particle => Camera.main.WorldToScreenPoint(particle.Position) - Source).Select(offset => new Vector3(offset.x, offset.y, 0).magnitude).ToArray();
            float near = distances.Min(), far = distances.Max();
            reached = distances.Select(distance => far > near ? (distance - near) / (far - near) / SmolderSpeed : 0).ToArray();
        }
        float age = time - reached[i], burnt = (age - SmolderDuration) / BurntDuration;
        state.Colour = Blend(Blend(Blend(state.Colour, SmolderColour, age / SmolderDuration), BurntColour, 2 * burnt), EndColour, 2 * burnt - 1);
        state.Position.y += DispersionForce * Math.Clamp(age - SmolderDuration, 0, BurntDuration);
    }

    /// <summary>Holds from for the first (1 - Smoothness) of a change, then blends to to.</summary>
    Color Blend(Color from, Color to, float progress) => Color.Lerp(from, to, (progress - 1 + Smoothness) / Smoothness);
}

/// <summary>Puts each particle at a random point within Noise of its start each frame.</summary>
public class Jiggle : AtomizerEffect
{
    public float Noise;

    protected override void Change(ref AtomizerParticle state, int i, float time)
    {
        if (time < Duration)
        {
            state.Position += new Vector3(Random.Range(-Noise, Noise), Random.Range(-Noise, Noise), Random.Range(-Noise, Noise));
        }
    }
}
