// The host's part: clicks an object, runs frames and prints what the screen would show.
using System.Linq;
using UnityEngine;

GameObject cube = new GameObject("Cube"), top = new GameObject("Top");
top.transform.SetParent(cube.transform);
// Each renderer gets a unit box, the cube's at y 0 and the child's at y 1. Atomize takes 4 × 4 × 4
// = 64 particles from each enabled renderer, so 128 here.
Renderer renderer = Draw(cube, 0, new Color(1, 0, 0, 1)), topRenderer = Draw(top, 1, new Color(0, 0, 1, 1));
AtomizeOnClickJavascript script = cube.AddComponent<AtomizeOnClickJavascript>();
// The optional second argument seeds Random, so that a run can be repeated with the same choices.
script.MaxEffects = args.Length > 0 ? int.Parse(args[0]) : 9;
Random.InitState(args.Length > 1 ? int.Parse(args[1]) : System.Environment.TickCount);
// The stub camera maps the world origin to the screen point (400, 300).
Input.mousePosition = Camera.main.WorldToScreenPoint(cube.transform.position);
script.OnMouseUpAsButton();
// Indexing with [0] throws IndexOutOfRangeException if the click added no player.
AtomizerPlayer player = cube.GetComponentsInChildren<AtomizerPlayer>(true)[0];
foreach (var step in player.Group.Steps)
{
    System.Console.WriteLine("  step: " + string.Join(", ", step.Select(effect => $"{effect.GetType().Name} {effect.Duration:0.00} s")));
}
int frame = 0;
do
{
    GameObject.RunFrame(1 / 30f);
    // Prints every 15th frame, which is half a second at 30 frames a second, and the frame on
    // which the cube is shown again.
    if (++frame % 15 == 0 || renderer.enabled)
    {
        AtomizerParticle[] particles = player.Particles;
        // Mean position, built by adding each position divided by the count; particles[0] below
        // throws if there are none.
        Vector3 centre = particles.Aggregate(new Vector3(0, 0, 0), (sum, p) => sum + p.Position / particles.Length);
        float spread = particles.Sum(p => (p.Position - centre).magnitude) / particles.Length;
        // Averaged the same way, starting from all-zero clear.
        Color colour = particles.Aggregate(Color.clear, (sum, p) => sum + p.Colour * (1f / particles.Length));
        System.Console.WriteLine($"{frame / 30f,5:0.00} s shown={renderer.enabled && topRenderer.enabled} particles={particles.Length} centre=({centre.x:0.00}, {centre.y:0.00}, {centre.z:0.00}) spread={spread:0.00} colour={Rgba(colour)} first={Rgba(particles[0].Colour)}");
    }
}
while (!renderer.enabled && frame < 1800);

static string Rgba(Color c) => $"({c.r:0.00}, {c.g:0.00}, {c.b:0.00}, {c.a:0.00})";

// The colour is set on the material because Atomize reads material.color for every particle of
// that renderer.
static Renderer Draw(GameObject gameObject, float y, Color colour)
{
    Renderer renderer = gameObject.AddComponent<Renderer>();
    renderer.bounds = new Bounds(new Vector3(0, y, 0), new Vector3(1, 1, 1));
    renderer.material.color = colour;
    return renderer;
}
