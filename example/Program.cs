// Does the editor's part: builds the scene with the inspector's values, then plays frames on words
// read from standard input.
using System;
using System.Linq;
using UnityEngine;

public static class Scene
{
    public static void Main()
    {
        Console.Write(Play(Console.In.ReadToEnd()));
    }

    // The words are those of the README; Main and the tests both come here.
    public static string Play(string words)
    {
        GameObject player = Box(0, 0.5f, 0.8f, 1, 9).gameObject;
        player.AddComponent<Rigidbody2D>();
        SpriteRenderer renderer = player.AddComponent<SpriteRenderer>();
        Player script = player.AddComponent<Player>();
        foreach (var field in typeof(Player).GetFields().Where(f => f.FieldType == typeof(Sprite)))
        {
            field.SetValue(script, new Sprite { name = field.Name });
        }
        script.sizeX = 0.8f;
        script.sizeY = 1;
        script.duckSizeX = 1.2f;
        script.duckSizeY = 0.6f;
        script.floorLayerMask = 1 << 8;

        GameObject runner = new GameObject(), tosser = new GameObject();
        GameRunner gameRunner = runner.AddComponent<GameRunner>();
        gameRunner.player = player;
        gameRunner.hazardTosser = tosser;
        HazardTosser hazardTosser = tosser.AddComponent<HazardTosser>();
        hazardTosser.gameRunner = runner;
        // Prefabs, kept out of the scene: one on the ground, one at head height.
        hazardTosser.hazardList = new[] { Box(8, 0.4f, 0.8f, 0.8f, 10), Box(8, 0.9f, 0.8f, 0.4f, 10) };
        hazardTosser.playerLayerMask = 1 << 9;

        Engine.objects = new[] { Box(0, -0.5f, 100, 1, 8).gameObject, player, tosser, runner }.ToList();
        string output = "";
        foreach (string word in words.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
        {
            if (!char.IsDigit(word[0]))
            {
                (word[0] == '+' ? Input.down : Input.up).Add(Enum.Parse<KeyCode>(word.Substring(1)));
                continue;
            }
            for (int i = int.Parse(word); i > 0; i--)
            {
                Engine.Frame();
            }
            var hazards = Engine.objects.Where(o => o.layer == 10).Select(o => o.transform.position.x.ToString("0.00"));
            output += $"paused={Time.timeScale == 0} y={player.transform.position.y:0.00} height={script.GetComponent<BoxCollider2D>().size.y} sprite={renderer.sprite.name} hazards={string.Join(",", hazards)}\n";
        }
        return output;
    }

    // Colliders on the hazards' layer are triggers.
    private static Transform Box(float x, float y, float width, float height, int layer)
    {
        GameObject box = new GameObject { layer = layer };
        box.transform.position = new Vector2(x, y);
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = layer == 10;
        return box.transform;
    }
}
