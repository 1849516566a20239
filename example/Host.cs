/*
 * Drives a built scene from text commands. Start resets the engine loop, builds the scene and
 * loads it. Each Run call then parses one line, changes input, network or object state, and
 * advances time through Play in fixed 1/60 s frames. Click and Touch act on live objects taken
 * from EngineLoop.Objects, matched by name with "(Clone)" removed and skipped when a Canvas above
 * them is disabled. Screen formats the game state and the visible menu and dialog windows as text,
 * printing buttons with NAME#N handles in the form Find parses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GoogleMobileAds.Api;

namespace Paradigm.Example
{
    /// <summary>
    /// Does the host's part: builds the scene, runs the engine loop and carries out the player's
    /// commands. It holds no game logic.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Fixed step of every simulated frame; Play divides a duration by it, so 0.5 s becomes 30
        /// frames.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>
        /// When true, Play sleeps whenever the simulation gets ahead of the wall clock; when false,
        /// frames run back to back as fast as they can.
        /// </summary>
        public bool realTime;
        /// <summary>
        /// Receives command results, help text and "no ..." messages; engine errors go to
        /// EngineLoop.Report instead.
        /// </summary>
        public TextWriter output;

        public Host(bool realTime, TextWriter output)
        {
            this.realTime = realTime;
            this.output = output;
        }

        public void Start()
        {
            // The scene objects are made between clearing the loop and loading it, so this order
            // must hold.
            EngineLoop.Reset();
            Scene.Build();
            EngineLoop.LoadScene();
        }

        public void Play(float seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // Rounds to whole frames with at least one: 0.5 s gives 30 frames, and both 0.001 s
            // and 0 s still give 1.
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            // Stops early once quit is requested, leaving the rest of the duration unplayed.
            for (int i = 0; i < frames && !Application.quitRequested; i++)
            {
                EngineLoop.Frame(FrameTime);
                // Milliseconds the simulation is ahead of the clock, which starts anew on each
                // Play call: after the third frame (i = 2) the target is 50 ms, so with 20 ms
                // elapsed it sleeps 30 ms, and if the clock is already past 50 ms it does not
                // sleep.
                int ahead = (int)((i + 1) * FrameTime * 1000 - clock.ElapsedMilliseconds);
                if (realTime && ahead > 0)
                {
                    Thread.Sleep(ahead);
                }
            }
        }

        /// <summary>
        /// Carries out one command; false once the game has quit.
        /// </summary>
        public bool Run(string line)
        {
            // RemoveEmptyEntries lets doubled spaces pass; an empty line gives no words and falls
            // through to the help text.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            switch (command)
            {
                case "wait":
                    // Needs a second word, since words[1] throws out of Run without one; the
                    // invariant culture reads "0.5" with a dot whatever the machine's culture.
                    Play(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "hold":
                    // The button stays down for the whole duration, then one more frame runs with
                    // it up.
                    Input.SetMouseButton(0, true);
                    Play(float.Parse(words[1], CultureInfo.InvariantCulture));
                    Input.SetMouseButton(0, false);
                    Play(FrameTime);
                    break;
                case "tap":
                    // A tap is one frame down followed by one frame up.
                    Input.SetMouseButton(0, true);
                    Play(FrameTime);
                    Input.SetMouseButton(0, false);
                    Play(FrameTime);
                    break;
                case "key":
                    // Key names match without regard to case, so "space" and "Space" both give
                    // KeyCode.Space.
                    Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    Play(FrameTime);
                    break;
                case "click":
                    // The optional fourth word becomes the single argument; with none, only
                    // methods without parameters are looked for.
                    Click(words[1], words[2], words.Length > 3 ? words[3] : null);
                    Play(FrameTime);
                    break;
                case "touch":
                    // Touch plays its own time, so no frame is added here.
                    Touch(Enum.Parse<Label.TType>(words[1], true));
                    break;
                case "ad":
                    // With no rewarded video on show only a message is printed; an exception from
                    // WatchToEnd is reported to the engine loop instead of ending the command
                    // loop. A frame is played in both cases.
                    if (RewardBasedVideoAd.Showing == null)
                    {
                        output.WriteLine("no ad is showing");
                    }
                    else
                    {
                        try
                        {
                            RewardBasedVideoAd.Showing.WatchToEnd();
                        }
                        catch (Exception e)
                        {
                            EngineLoop.Report(e);
                        }
                    }
                    Play(FrameTime);
                    break;
                case "network":
                    // Any word other than "off", including "on", makes the network reachable.
                    Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    Play(FrameTime);
                    break;
                case "screen":
                    // Only prints the current state; no frame is played.
                    output.Write(Screen());
                    break;
                case "quit":
                    // Ends the loop at once, whatever the game's quit state.
                    return false;
                default:
                    output.WriteLine("commands: wait S, hold S, tap, key NAME, click OBJECT METHOD [ARG], touch KIND, ad, network on|off, screen, quit");
                    break;
            }
            // For every other command the caller keeps reading until the game itself requests
            // quit.
            return !Application.quitRequested;
        }

        /// <summary>
        /// What a button wired to METHOD does: the method is looked for on the object and then on
        /// its parents. A button that can't be pressed, or is off the screen, does nothing.
        /// </summary>
        public void Click(string name, string method, string argument)
        {
            // Find already passes over objects under a disabled Canvas, so off-screen and missing
            // objects both end here.
            GameObject target = Find(name);
            if (!target)
            {
                output.WriteLine("no " + name + " on the screen");
                return;
            }
            Button button = target.GetComponent<Button>();
            // Objects without a Button can still be clicked; only a Button that is present but not
            // interactable blocks the click.
            if (button && !button.interactable)
            {
                output.WriteLine(name + " can't be pressed");
                return;
            }
            // Methods are picked by name and parameter count: 0 without an argument, 1 with one.
            int count = argument == null ? 0 : 1;
            // Walks from the object up to the root; the nearest object with a match wins, and
            // among its components the order GetComponents returns decides.
            for (Transform node = target.transform; node; node = node.parent)
            {
                foreach (MonoBehaviour behaviour in node.GetComponents<MonoBehaviour>())
                {
                    // Among overloads with the same name and count, whichever GetMethods lists
                    // first is used.
                    MethodInfo info = behaviour.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == count);
                    if (info != null)
                    {
                        try
                        {
                            // A conversion failure in Convert happens before Invoke and is not a
                            // TargetInvocationException, so the catch below does not take it.
                            info.Invoke(behaviour, count == 0 ? null : new[] { Convert(argument, info.GetParameters()[0].ParameterType) });
                        }
                        catch (TargetInvocationException e)
                        {
                            // Exceptions from inside the method are unwrapped and reported, and
                            // the click still counts as handled.
                            EngineLoop.Report(e.InnerException ?? e);
                        }
                        return;
                    }
                }
            }
            // Reached only when no object on the path up has a matching method.
            output.WriteLine("no " + method + " on " + name);
        }

        /// <summary>
        /// The nearest level object of that kind ahead of the player is put where the player will be
        /// after the next physics step, so that step reports their contact.
        /// </summary>
        public void Touch(Label.TType type)
        {
            // Works on the body transform the controller's player field points to, not on the
            // controller's own object.
            Transform player = MonoBehaviourSingleton<PlayerController>.Instance.player;
            // Candidates are active labels of the kind at or right of the player's x; the smallest
            // x wins, so a label level with the player still counts as ahead.
            Label label = EngineLoop.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Label>())
                .Where(l => l && l.type == type && l.transform.position.x >= player.position.x)
                .OrderBy(l => l.transform.position.x).FirstOrDefault();
            if (!label)
            {
                output.WriteLine("no " + type + " ahead");
                return;
            }
            // Placed at the body's position plus velocity times the fixed step: with velocity (6,
            // 0) and a 0.02 s step it lands 0.12 to the right.
            label.transform.position = player.position + (Vector3)(player.GetComponent<Rigidbody2D>().velocity * Time.fixedDeltaTime);
            // 0.05 s rounds to three frames at 1/60 s.
            Play(0.05f);
        }

        /// <summary>
        /// The live object of that name, NAME#2 for the second of several; (Clone) is left out.
        /// </summary>
        public GameObject Find(string name)
        {
            // "NAME#2" splits into NAME and 2; the index is one-based, so #1 means the same as no
            // suffix, and a non-number after # throws.
            string[] parts = name.Split('#');
            int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
            // Skips first and filters after: with three active "B" objects where the second sits
            // under a disabled canvas, B#2 returns the third.
            return Named(parts[0]).Skip(index).FirstOrDefault(o => OnScreen(o.transform));
        }

        static IEnumerable<GameObject> Named(string name)
        {
            // Only objects active in the hierarchy, compared by their name with "(Clone)" removed.
            return EngineLoop.Objects.Where(o => o.activeInHierarchy && Name(o) == name);
        }

        static string Name(GameObject target)
        {
            // Removes every "(Clone)", so copies made from a prefab match the prefab's own name.
            return target.name.Replace("(Clone)", "");
        }

        static bool OnScreen(Transform node)
        {
            // Checks the node and each ancestor; any disabled Canvas hides it, while a path with
            // no Canvas at all counts as on screen.
            for (; node; node = node.parent)
            {
                Canvas canvas = node.GetComponent<Canvas>();
                if (canvas && !canvas.enabled)
                {
                    return false;
                }
            }
            return true;
        }

        static object Convert(string value, Type type)
        {
            if (type.IsEnum)
            {
                // Enum members match by name regardless of case; other targets go through
                // ChangeType with the invariant culture, so "1.5" reads as one and a half.
                return Enum.Parse(type, value, true);
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The game state, then each open window with its texts and buttons.
        /// </summary>
        public string Screen()
        {
            StringBuilder text = new StringBuilder();
            // Dereferences the app, game manager and player singletons, so it can only run once
            // Start has built them.
            GameManager gameManager = MonoBehaviourSingleton<CoreAppControl>.Instance.GameManager;
            PlayerController player = MonoBehaviourSingleton<PlayerController>.Instance;
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "state {0} | distance {1} | money {2} | mode {3} | skill {4} | shield {5} | at ({6:0.0}, {7:0.0})",
                gameManager.typeStateGame, gameManager.distance, Globals.Instance.coreProfile.money, player.typeGamePlay, player.typeSkill, player.currentShield, player.player.position.x, player.player.position.y));
            // Roots are top-level, self-active objects carrying the main menu or the dialog
            // manager; each is printed as a tree.
            foreach (GameObject root in EngineLoop.Objects.Where(o => !o.transform.parent && o.activeSelf && (o.GetComponent<CoreMainMenuUI>() || o.GetComponent<CoreAppManagerUI>())))
            {
                Print(root.transform, text);
            }
            return text.ToString();
        }

        void Print(Transform node, StringBuilder text)
        {
            // A hidden node hides its whole subtree, so nothing below it is printed.
            if (!node.gameObject.activeInHierarchy || !OnScreen(node))
            {
                return;
            }
            // Each window and each root gets a "==" heading line.
            if (node.GetComponent<WindowControll>() || !node.parent)
            {
                text.AppendLine("== " + Name(node.gameObject) + " ==");
            }
            Button button = node.GetComponent<Button>();
            TextMeshProUGUI label = node.GetComponent<TextMeshProUGUI>();
            if (button)
            {
                List<GameObject> named = Named(Name(node.gameObject)).ToList();
                // The #N suffix appears only when several active objects share the name, N being
                // this one's place among them; the list is not filtered by OnScreen, unlike Find's
                // search.
                string handle = Name(node.gameObject) + (named.Count > 1 ? "#" + (named.IndexOf(node.gameObject) + 1) : "");
                // Texts under a button are printed on its line and recursion stops here, so they
                // do not appear again as labels.
                IEnumerable<string> texts = node.GetComponentsInChildren<TextMeshProUGUI>().Where(t => t.enabled && t.text != "").Select(t => t.text);
                text.AppendLine(string.Join(" ", texts.Prepend("  [" + handle + "] " + (button.interactable ? "on" : "off"))));
                return;
            }
            // Empty and disabled texts are skipped.
            if (label && label.enabled && label.text != "")
            {
                text.AppendLine("  " + Name(node.gameObject) + ": " + label.text);
            }
            for (int i = 0; i < node.childCount; i++)
            {
                Print(node.GetChild(i), text);
            }
        }
    }
}
