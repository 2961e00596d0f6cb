// The start program's commands, one a line: typed swipes, keys, button taps, waits and show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Splits on spaces into at most three words, so the third word keeps any spaces that follow
    /// it; "tap Foo.Bar a b" gives "tap", "Foo.Bar" and "a b". A blank line does nothing, and a
    /// command given without its word after it throws on words[1].
    /// </summary>
    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // Everything after the command word, spaces included, which only show uses; a bare "show"
        // gives "", and every name contains "", so it lists all active objects.
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
        switch (words[0])
        {
            case "swipe":
                Swipe(words[1]);
                break;
            case "key":
                // The key name is matched ignoring case, so "key escape" gives KeyCode.Escape;
                // this frame's Update sees GetKeyDown, and the frame after the switch shows the
                // result.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Engine.Frame(Engine.FrameTime);
                break;
            case "tap":
                Tap(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "wait":
                // Invariant culture, so "0.5" parses the same on any machine; Run turns it into
                // Math.Round(0.5 / FrameTime) = 30 frames.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(rest);
                break;
            default:
                throw new ArgumentException("unknown command: " + line);
        }
        // One more frame shows what the input caused, a new scene's Start included.
        if (words[0] != "wait" && words[0] != "show")
            Engine.Frame(Engine.FrameTime);
    }

    /// <summary>A quick 300-pixel swipe from the screen centre: down one frame, up the next.</summary>
    private static void Swipe(string direction)
    {
        // Screen coordinates grow upward, so "up" ends 300 pixels above the centre.
        Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 move;
        switch (direction)
        {
            case "up": move = new Vector2(0f, 300f); break;
            case "down": move = new Vector2(0f, -300f); break;
            case "left": move = new Vector2(-300f, 0f); break;
            case "right": move = new Vector2(300f, 0f); break;
            default: throw new ArgumentException("swipe up, down, left or right");
        }
        // Pressing and releasing in separate frames lets the swipe scripts see GetMouseButtonDown
        // first and GetMouseButtonUp one frame later.
        Engine.PointerDown(centre);
        Engine.Frame(Engine.FrameTime);
        Engine.PointerUp(centre + move);
        Engine.Frame(Engine.FrameTime);
    }

    /// <summary>What a button's click does: a public method of a live script, then the frame ends.</summary>
    private static void Tap(string target, string argument)
    {
        // The target is "Type.Method"; a target with no dot throws on parts[1].
        string[] parts = target.Split('.');
        // Types are looked up in the assembly that holds AssetContainer, by full name.
        Type type = typeof(AssetContainer).Assembly.GetType(parts[0]) ?? throw new ArgumentException("no script " + parts[0]);
        // Engine.Objects includes inactive objects, so a script on a hidden object can still be
        // tapped; the first object in list order wins.
        Component script = Engine.Objects.Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null)
            ?? throw new ArgumentException("no live " + parts[0] + " in this scene");
        // Looked up by name alone, so a method with overloads throws AmbiguousMatchException.
        MethodInfo method = type.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance)
            ?? throw new ArgumentException("no public method " + target);
        // Every parameter gets the same argument string: enums are parsed ignoring case, anything
        // else goes through Convert.ChangeType, so "tap ShopManager.Buy 3" passes 3 to an int. A
        // method that takes no parameters needs no argument.
        object[] args = method.GetParameters().Select(p => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, argument, true)
            : Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // An exception thrown by the method comes back wrapped in TargetInvocationException, which
        // is why the caller prints the inner one.
        method.Invoke(script, args);
        Engine.Frame(Engine.FrameTime);
    }

    /// <summary>The scene's name, then each active object (or those whose name holds the part).</summary>
    private static void Show(string part)
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in Engine.Objects.Where(go => go.activeInHierarchy && go.name.Contains(part, StringComparison.OrdinalIgnoreCase)))
            Console.WriteLine(Describe(go));
    }

    private static string Describe(GameObject go)
    {
        StringBuilder sb = new StringBuilder(go.name);
        // Parent names are put in front one at a time, giving paths such as
        // "ShopManager/TakikoGroup/0".
        for (Transform p = go.transform.parent; p != null; p = p.parent)
            sb.Insert(0, p.gameObject.name + "/");
        Image image = go.GetComponent<Image>();
        if (image != null)
            sb.AppendFormat(" sprite={0} color={1}", image.sprite?.name, (Color32)image.color).Append(image.fillAmount < 1f ? " fill=" + image.fillAmount : "");
        // A legacy Text is read first; TextMeshPro text is used only when there is none.
        string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshProUGUI>()?.text;
        if (text != null)
            sb.Append(" text=\"" + text + "\"");
        Slider slider = go.GetComponent<Slider>();
        if (slider != null)
            sb.Append(" slider=" + slider.value + "/" + slider.maxValue);
        // Only the x scale is checked, and it is printed only when it differs from 1.
        if (go.transform.localScale.x != 1f)
            sb.Append(" scale=" + go.transform.localScale.x);
        Camera camera = go.GetComponent<Camera>();
        if (camera != null)
            sb.Append(" size=" + camera.orthographicSize);
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null)
            sb.Append(" volume=" + audio.volume);
        Animator animator = go.GetComponent<Animator>();
        if (animator?.state != null)
            sb.Append(" playing=" + animator.state);
        ParticleSystem particle = go.GetComponent<ParticleSystem>();
        // The start colour is printed only while the particle system is playing.
        if (particle != null && particle.isPlaying)
            sb.Append(" particle=" + (Color32)particle.startColor);
        return sb.ToString();
    }
}
