using System.Collections.Generic;

/// <summary>Steps of effects, played one after another; the effects of a step play together.</summary>
public class AtomizerEffectGroup
{
    public List<List<AtomizerEffect>> Steps = new List<List<AtomizerEffect>>();

    /// <summary>Adds the effect to the last step.</summary>
    public AtomizerEffectGroup Combine(AtomizerEffect effect)
    {
        if (Steps.Count == 0)
        {
            Steps.Add(new List<AtomizerEffect>());
        }
        Steps[Steps.Count - 1].Add(effect);
        return this;
    }

    /// <summary>Starts a new step with the effect.</summary>
    public AtomizerEffectGroup Chain(AtomizerEffect effect)
    {
        Steps.Add(new List<AtomizerEffect> { effect });
        return this;
    }
}
