using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Atomizer
{
    const int Grid = 4; // particles along each axis of a renderer's bounds

    public static AtomizerEffectGroup CreateEffectGroup() => new AtomizerEffectGroup();

    /// <summary>Takes particles from target's enabled renderers and plays the group on them in frames, then calls onFinish.</summary>
    public static void Atomize(GameObject target, AtomizerEffectGroup effectGroup, Action onFinish)
    {
        List<AtomizerParticle> particles = new List<AtomizerParticle>();
        foreach (Renderer renderer in target.GetAllComponents<Renderer>().Where(renderer => renderer.enabled))
        {
            Bounds bounds = renderer.bounds;
            for (int i = 0; i < Grid * Grid * Grid; i++)
            {
                Vector3 position = new Vector3(Across(bounds.center.x, bounds.size.x, i % Grid), Across(bounds.center.y, bounds.size.y, i / Grid % Grid), Across(bounds.center.z, bounds.size.z, i / Grid / Grid));
                particles.Add(new AtomizerParticle { Position = position, Colour = renderer.material.color });
            }
        }
        AtomizerPlayer player = target.AddComponent<AtomizerPlayer>();
        player.Particles = particles.ToArray();
        player.Group = effectGroup;
        player.OnFinish = onFinish;
    }

    static float Across(float centre, float size, int cell) => centre + size * ((cell + 0.5f) / Grid - 0.5f);

    /// <summary>The components of the object and of all its descendants.</summary>
    public static List<T> GetAllComponents<T>(this GameObject gameObject) => new List<T>(gameObject.GetComponentsInChildren<T>(true));
}
