using UnityEngine;

public struct AtomizerParticle
{
    public Vector3 Position;
    public Color Colour;
}

/// <summary>The base of the effects: each adds its change since the last frame, so effects in one step add up.</summary>
public abstract class AtomizerEffect
{
    public virtual float Duration { get; set; }
    protected AtomizerParticle[] Start;
    protected Vector3 Centre;
    AtomizerParticle[] last;

    public void Advance(AtomizerParticle[] particles, float time)
    {
        if (Start == null)
        {
            Start = (AtomizerParticle[])particles.Clone();
            last = (AtomizerParticle[])particles.Clone();
            foreach (AtomizerParticle particle in particles)
            {
                Centre += particle.Position / particles.Length;
            }
        }
        for (int i = 0; i < particles.Length; i++)
        {
            AtomizerParticle state = Start[i];
            Change(ref state, i, time);
            particles[i].Position += state.Position - last[i].Position;
            particles[i].Colour += state.Colour - last[i].Colour;
            last[i] = state;
        }
    }

    /// <summary>Turns particle i from its start state into its state at the time.</summary>
    protected abstract void Change(ref AtomizerParticle state, int i, float time);
}
