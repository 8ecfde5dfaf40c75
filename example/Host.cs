/*
 * Drives the game from typed commands. The constructor installs the scene list, requests the menu
 * and steps one frame, so the menu exists and its scripts have started before the first command.
 * Execute turns a line into a command word and an argument, acts on the scene, then steps frames
 * until the count is done or the game quits. Named finds every command's target by walking the
 * active scene depth first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;

/// <summary>
/// Unity's part in the game: the scenes in the build list, the frames, and the player's clicks,
/// key presses and trigger touches, given as typed commands.
/// </summary>
public class Host
{
    public bool quit;

    public Host()
    {
        // Must come before LoadScene and Step, because loading a scene calls the entry of this
        // list at the requested index.
        SceneManager.scenes = Scenes.BuildList();
        // Set when Application.Quit runs, which stops Execute's frame loop and the caller's read
        // loop.
        Application.quitting += () => quit = true;
        // LoadScene only records the index; the Step after it builds the menu and runs Start, so
        // the first command finds its objects.
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    /// <summary>
    /// Runs one command, then at least one frame.
    /// </summary>
    public void Execute(string line)
    {
        // At most two parts, the command word and the rest of the line; a blank line gives no
        // parts and falls to the default case.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // Null when there is no argument; trimming drops spaces left between the word and the
        // argument.
        string name = words.Length > 1 ? words[1].Trim() : null;
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "click":
                Click(name);
                break;
            case "key":
                // TryParse also accepts numbers and ignores case, so "escape" and "27" both give
                // Escape, while an undefined number such as "5" parses but IsDefined rejects it.
                if (Enum.TryParse(name, true, out KeyCode key) && Enum.IsDefined(key))
                {
                    // The key is down only during the frame stepped below; Step clears it at that
                    // frame's end.
                    Input.Press(key);
                }
                else
                {
                    Console.WriteLine("Unknown key: " + name);
                }
                break;
            case "wait":
                if (float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    // Frames are 1/64 s apart, so "wait 0.5" gives 0.5 × 64 = 32 frames; "wait 0"
                    // or a negative time rounds below 1 and still runs one frame.
                    frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
                }
                else
                {
                    Console.WriteLine("Not a number of seconds: " + name);
                }
                break;
            case "touch":
            case "leave":
                Touch(name, words[0] == "touch");
                break;
            case "show":
                Show(name);
                break;
            case "prefs":
                Console.WriteLine(File.Exists(PlayerPrefs.path) ? File.ReadAllText(PlayerPrefs.path).TrimEnd() : "(no prefs saved)");
                break;
            default:
                Console.WriteLine("Unknown command: " + line.Trim());
                break;
        }
        // Stops early once a frame quits the game, so no frame runs after quitting.
        for (int i = 0; i < frames && !quit; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>
    /// The object of that name in the scene, active or not.
    /// </summary>
    public static GameObject Named(string name)
    {
        // Searches roots in order and each tree parent before children, so with duplicate names
        // the first found wins; null if none matches.
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(g => All(g.transform))
            .FirstOrDefault(g => g.name == name);
    }

    private static IEnumerable<GameObject> All(Transform transform)
    {
        return new[] { transform.gameObject }.Concat(transform.Cast<Transform>().SelectMany(All));
    }

    private static void Click(string name)
    {
        Button button = Named(name)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("No button named " + name);
        }
        else if (!button.gameObject.activeInHierarchy || !button.interactable)
        {
            Console.WriteLine(name + " can't be clicked now");
        }
        else
        {
            button.onClick.Invoke();
        }
    }

    /// <summary>
    /// The player enters or leaves the object's trigger; on an object tagged Ground, the player
    /// stands on ground or leaves it.
    /// </summary>
    private static void Touch(string name, bool enter)
    {
        GameObject target = Named(name);
        // Found by name, so in the menu scene, which has no Player, every touch is refused.
        GameObject player = Named("Player");
        if (target == null)
        {
            Console.WriteLine("No object named " + name);
        }
        else if (player == null || !player.activeInHierarchy || !target.activeInHierarchy)
        {
            Console.WriteLine("The player can't reach " + name + " now");
        }
        else
        {
            // Set before the message so a trigger handler reading the grounded flag already sees
            // the new state.
            if (target.tag == "Ground")
            {
                PlatformerCharacter2D.m_Grounded = enter;
            }
            // The player's Collider2D goes as the message's argument, as in a trigger callback.
            target.SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", player.GetComponent<Collider2D>());
        }
    }

    private static void Show(string name)
    {
        GameObject top = name == null ? null : Named(name);
        if (name != null && top == null)
        {
            Console.WriteLine("No object named " + name);
            return;
        }
        // Only a warning: Print skips inactive objects, so nothing else follows.
        if (name != null && !top.activeInHierarchy)
        {
            Console.WriteLine(name + " is not active");
        }
        foreach (GameObject root in name == null ? SceneManager.GetActiveScene().GetRootGameObjects() : new[] { top })
        {
            Print(root, 0);
        }
    }

    private static void Print(GameObject gameObject, int depth)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        List<string> state = State(gameObject);
        // Two spaces of indent per depth; the state is joined after a colon, or left off when
        // there is none.
        Console.WriteLine(new string(' ', 2 * depth) + gameObject.name + (state.Count > 0 ? ": " + string.Join(", ", state) : ""));
        foreach (Transform child in gameObject.transform)
        {
            Print(child.gameObject, depth + 1);
        }
    }

    private static List<string> State(GameObject gameObject)
    {
        List<string> state = new List<string>();
        foreach (Component component in gameObject.GetComponents<Component>())
        {
            switch (component)
            {
                // Objects at the origin in x and y show no position; the player placed at (1, 0)
                // shows "at (1, 0)".
                case Transform transform when transform.position.x != 0 || transform.position.y != 0:
                    state.Add("at " + transform.position);
                    break;
                case Text text:
                    state.Add("\"" + text.text + "\"");
                    break;
                case Image image when image.sprite != null:
                    state.Add("sprite " + image.sprite.name);
                    break;
                case SpriteRenderer renderer when renderer.sprite != null:
                    state.Add("sprite " + renderer.sprite.name);
                    break;
                case Button button:
                    state.Add(button.interactable ? "button" : "button, not interactable");
                    break;
                case Animator animator:
                    state.AddRange(animator.bools.Select(pair => pair.Key + " " + pair.Value.ToString().ToLower()));
                    break;
                // Flags print by name: a value of 5 prints "FreezePositionX, FreezeRotation".
                case Rigidbody2D body when body.constraints != 0:
                    state.Add("frozen " + body.constraints);
                    break;
                case CoinManagerScript coins:
                    state.Add("coins " + coins.coinScore);
                    break;
                case GMScript gm:
                    state.Add("score " + gm.score + (gm.dead ? ", dead" : ""));
                    break;
            }
        }
        return state;
    }
}
