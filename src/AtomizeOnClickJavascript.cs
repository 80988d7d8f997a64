/*
 * Gives a GameObject a random atomize effect when it is clicked, and hides its renderers while the
 * effect plays. A click calls Play, which builds a random group of effects with GetRandomEffect
 * and passes it to Atomizer.Atomize along with OnFinish as the completion callback. Play then
 * switches off every renderer returned by GetAllComponents, and OnFinish switches them back on.
 * The only state the methods share is the MaxEffects field and the GameObject's renderers.
 */
using UnityEngine; 

public class AtomizeOnClickJavascript : MonoBehaviour
{
    /// <summary>
    /// Exclusive upper bound for the effect index drawn in GetRandomEffect. The chain of index
    /// checks handles only 0 through 8, so with the default of 9 every draw picks an effect. A
    /// larger value makes some draws match no branch, and those loop passes add nothing to the
    /// group.
    /// </summary>
    public int MaxEffects = 9;

    public virtual AtomizerEffectGroup GetRandomEffect()
    {
        // Starts from an empty group, and each loop pass extends it. With a count of 3 and draws
        // of 4, 4 and 7, the result holds two Pulse effects and one Smolder.
        AtomizerEffectGroup effectGroup = Atomizer.CreateEffectGroup();
        // Drawn once per call, so every effect in this group is either combined or chained, never
        // a mix of the two.
        bool combine = UnityEngine.Random.value > 0.5;
        // The integer overload of Random.Range excludes the maximum, so this gives 1, 2 or 3
        // effects.
        int count = UnityEngine.Random.Range(1, 4);
        for (int i = 0; i < count; i++)
        {
            // The integer overload excludes MaxEffects, so the default draws an index from 0 to 8.
            // The same index can come up more than once, so a group may hold repeats of one effect
            // type.
            int index = UnityEngine.Random.Range(0, MaxEffects);
            if (index == 0)
            {
                Disintegrate effect = new Disintegrate();
                effect.Duration = UnityEngine.Random.Range(1f, 5f);
                // Every channel is random, alpha included, so the fade colour can be nearly
                // transparent.
                effect.FadeColour = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
                if (combine)
                {
                    // Combine and Chain both return a group, and the result must be assigned back
                    // or this effect would be lost.
                    effectGroup = effectGroup.Combine(effect);
                }
                else
                {
                    effectGroup = effectGroup.Chain(effect);
                }
            }
            else
            {
                if (index == 1)
                {
                    Percolate effect = new Percolate();
                    effect.PercolationTime = UnityEngine.Random.Range(1f, 4f);
                    effect.PercolationSpeed = UnityEngine.Random.Range(0.5f, 4f);
                    // The duration is tied to the percolation time, so a PercolationTime of 3
                    // gives a Duration of 6.
                    effect.Duration = 2 * effect.PercolationTime;
                    if (combine)
                    {
                        effectGroup = effectGroup.Combine(effect);
                    }
                    else
                    {
                        effectGroup = effectGroup.Chain(effect);
                    }
                }
                else
                {
                    if (index == 2)
                    {
                        BreakAndReform effect = new BreakAndReform();
                        // The float overloads of Random.Range include both ends, so each value
                        // here can equal either limit.
                        effect.BreakApartSpeed = UnityEngine.Random.Range(1f, 8f);
                        effect.BreakPhaseDuration = UnityEngine.Random.Range(1f, 3f);
                        effect.ReformPhaseDuration = UnityEngine.Random.Range(1f, 3f);
                        if (combine)
                        {
                            effectGroup = effectGroup.Combine(effect);
                        }
                        else
                        {
                            effectGroup = effectGroup.Chain(effect);
                        }
                    }
                    else
                    {
                        if (index == 3)
                        {
                            SwapColours effect = new SwapColours();
                            effect.Duration = UnityEngine.Random.Range(1f, 4f);
                            // This is the only effect here whose setting is fixed rather than
                            // random.
                            effect.ColourSwapMode = ColourSwapMode.Both;
                            if (combine)
                            {
                                effectGroup = effectGroup.Combine(effect);
                            }
                            else
                            {
                                effectGroup = effectGroup.Chain(effect);
                            }
                        }
                        else
                        {
                            if (index == 4)
                            {
                                Pulse effect = new Pulse();
                                effect.PulseLength = UnityEngine.Random.Range(0.3f, 1f);
                                effect.PulseStrength = UnityEngine.Random.Range(0.2f, 0.8f);
                                // The duration covers four pulse lengths, so a PulseLength of 0.5
                                // gives a Duration of 2.
                                effect.Duration = 4 * effect.PulseLength;
                                if (combine)
                                {
                                    effectGroup = effectGroup.Combine(effect);
                                }
                                else
                                {
                                    effectGroup = effectGroup.Chain(effect);
                                }
                            }
                            else
                            {
                                if (index == 5)
                                {
                                    Vacuum effect = new Vacuum();
                                    // The point is the object's world position moved by up to one
                                    // unit on each axis. For an object at (2, 0, 0), x falls
                                    // between 1 and 3.
                                    effect.VacuumPoint = new Vector3(transform.position.x + UnityEngine.Random.Range(-1f, 1f), transform.position.y + UnityEngine.Random.Range(-1f, 1f), transform.position.z + UnityEngine.Random.Range(-1f, 1f));
                                    effect.MoveSpeed = UnityEngine.Random.Range(0.1f, 3f);
                                    // The duration is fixed at 5 regardless of the move speed
                                    // drawn.
                                    effect.Duration = 5f;
                                    if (combine)
                                    {
                                        effectGroup = effectGroup.Combine(effect);
                                    }
                                    else
                                    {
                                        effectGroup = effectGroup.Chain(effect);
                                    }
                                }
                                else
                                {
                                    if (index == 6)
                                    {
                                        Warp effect = new Warp();
                                        effect.WarpTime = UnityEngine.Random.Range(1f, 2f);
                                        // Uses the same offset rule as the Vacuum point: the
                                        // object's position plus up to one unit on each axis.
                                        effect.TargetPoint = new Vector3(transform.position.x + UnityEngine.Random.Range(-1f, 1f), transform.position.y + UnityEngine.Random.Range(-1f, 1f), transform.position.z + UnityEngine.Random.Range(-1f, 1f));
                                        effect.StartScale = UnityEngine.Random.Range(0.5f, 3f);
                                        if (combine)
                                        {
                                            effectGroup = effectGroup.Combine(effect);
                                        }
                                        else
                                        {
                                            effectGroup = effectGroup.Chain(effect);
                                        }
                                    }
                                    else
                                    {
                                        if (index == 7)
                                        {
                                            Smolder effect = new Smolder();
                                            effect.SmolderColour = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
                                            effect.BurntColour = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
                                            // Color.clear is fully transparent, so the smoulder
                                            // ends invisible whatever the random colours were.
                                            effect.EndColour = Color.clear;
                                            effect.SmolderDuration = UnityEngine.Random.Range(0.5f, 2.5f);
                                            effect.BurntDuration = UnityEngine.Random.Range(0.5f, 2.5f);
                                            effect.Smoothness = UnityEngine.Random.Range(0.1f, 0.9f);
                                            effect.DispersionForce = UnityEngine.Random.Range(0f, 4f);
                                            effect.SmolderSpeed = UnityEngine.Random.Range(0.1f, 2f);
                                            // Input.mousePosition is in screen pixel coordinates,
                                            // not world space, and it is read when the group is
                                            // built.
                                            effect.Source = Input.mousePosition;
                                            if (combine)
                                            {
                                                effectGroup = effectGroup.Combine(effect);
                                            }
                                            else
                                            {
                                                effectGroup = effectGroup.Chain(effect);
                                            }
                                        }
                                        else
                                        {
                                            if (index == 8)
                                            {
                                                Jiggle effect = new Jiggle();
                                                effect.Duration = UnityEngine.Random.Range(1f, 4f);
                                                effect.Noise = UnityEngine.Random.value;
                                                if (combine)
                                                {
                                                    effectGroup = effectGroup.Combine(effect);
                                                }
                                                else
                                                {
                                                    effectGroup = effectGroup.Chain(effect);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return effectGroup;
    }

    public virtual void Play()
    {
        // Not used. The effect choice happens inside GetRandomEffect.
        int index = UnityEngine.Random.Range(0, MaxEffects);
        AtomizerEffectGroup effectGroup = GetRandomEffect();
        // OnFinish is handed to the atomizer so the renderers come back once the effect group
        // completes.
        Atomizer.Atomize(gameObject, effectGroup, OnFinish);
        // Hides the object's own renderers during the effect. They stay hidden until OnFinish
        // runs.
        gameObject.GetAllComponents<Renderer>().ForEach(delegate(Renderer item)
        {
            item.enabled = false;
        });
    }

    /// <summary>
    /// Unity calls this when the mouse button is released over the same collider it was pressed on,
    /// so the object needs a Collider for clicks to register.
    /// </summary>
    public virtual void OnMouseUpAsButton()
    {
        Play();
    }

    /// <summary>
    /// Undoes the hiding done in Play by re-enabling every renderer that GetAllComponents returns,
    /// whether or not it was enabled before the click.
    /// </summary>
    public virtual void OnFinish()
    {
        gameObject.GetAllComponents<Renderer>().ForEach(delegate(Renderer item)
        {
            item.enabled = true;
        });
    }
}
