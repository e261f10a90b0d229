// Stand-in for Unity's scene and player loop, the start of the program: it makes the scene's Ads
// and Game components, calls Awake then Start as Unity does, then runs frames of a fixed
// Time.deltaTime while it reads typed commands. Application.Quit or the end of input ends it.
using System;
using System.Globalization;

namespace UnityEngine {
    public static class Player {
        const string usage = "commands: tap X Y | key NAME | wait SECONDS | show";

        public static void Main () {
            Start();
            string line;
            while (!Application.quit && (line = Console.ReadLine()) != null) Do(line);
        }

        // A new start: what a previous one left in the engine's statics is dropped.
        public static void Start () {
            Application.quit = false;
            Go.tweens.Clear();
            PlayerPrefs.Load();
            Ads ads = new Ads();
            Game game = new Game();
            ads.Awake();
            game.Start();
        }

        public static void Do (string command) {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.Length == 0 ? "" : words[0]) {
                case "tap":
                    Vector2 position = new Vector2(Number(words[1]), Number(words[2]));
                    Frame(new FTouch { position = position, phase = TouchPhase.Began });
                    Frame(new FTouch { position = position, phase = TouchPhase.Ended });
                    break;
                case "key":
                    Input.down = Enum.Parse<KeyCode>(words[1]);
                    Frame();
                    Input.up = Input.down;
                    Input.down = null;
                    Frame();
                    Input.up = null;
                    break;
                case "wait":
                    for (int frames = (int)Math.Round(Number(words[1]) / Time.deltaTime); frames > 0 && !Application.quit; frames--) Frame();
                    break;
                case "show":
                    Show(Futile.stage, "");
                    break;
                default:
                    Console.WriteLine(usage);
                    break;
            }
        }

        static float Number (string word) => float.Parse(word, CultureInfo.InvariantCulture);

        static void Frame (params FTouch[] touches) {
            Futile.instance.Update(touches);
            Go.Update();
        }

        // Futile draws nothing here: a line for each node on the stage stands in for the picture.
        static void Show (FContainer container, string indent) {
            foreach (FNode node in container.children) {
                Vector2 position = node.LocalToGlobal(new Vector2(0, 0));
                string what = node is FSprite sprite ? " " + sprite.element.name : node is FLabel label ? " \"" + label.text + "\"" : "";
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}{1}{2} at ({3:0.#}, {4:0.#}) scale {5:0.##}",
                    indent, node.GetType().Name, what, position.x, position.y, node.scale));
                if (node is FContainer inner) Show(inner, indent + "  ");
            }
        }
    }
}
