/*
 * Each frame adds the elapsed time and advances the current step's effects on Particles. Once time
 * passes the step's longest Duration, the leftover time carries into the next step. After the last
 * step the component removes itself and calls OnFinish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Added by Atomize: plays the group frame by frame, then calls OnFinish once and removes itself.</summary>
public class AtomizerPlayer : MonoBehaviour
{
    public AtomizerParticle[] Particles;
    public AtomizerEffectGroup Group;
    public Action OnFinish;
    int step;
    float time;

    void Update()
    {
        time += Time.deltaTime;
        for (; step < Group.Steps.Count; step++)
        {
            List<AtomizerEffect> effects = Group.Steps[step];
            // Clamping to each effect's Duration lets shorter effects finish and hold their end
            // state while longer ones in the same step run on.
            effects.ForEach(effect => effect.Advance(Particles, Math.Min(time, effect.Duration)));
            float length = effects.Max(effect => effect.Duration);
            if (time < length)
            {
                return;
            }
            time -= length;
        }
        Destroy(this);
        OnFinish();
    }
}
