using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>The design-time scenes: 2 level editor, 3 hint maker, 4 test map.</summary>
    public static partial class Scenes
    {
        static void LevelEditor()
        {
            MainCamera(5);
            var editor = Obj("Editor");
            var block = Obj("BlockTemplate", editor.transform, false);
            var piece = Obj("PieceTemplate", block.transform);
            Add<Piece>(piece);
            Add<SpriteRenderer>(piece, ("sprite", Blank("piece")));
            Obj("ViewPanel", editor.transform);

            // The palette: an overlay image (in screen pixels) whose texture holds four colours.
            var texture = new Texture2D(64, 64);
            Color[] colours = { Color.red, Color.green, Color.blue, Color.yellow };
            for (int x = 0; x < 64; x++)
                for (int y = 0; y < 64; y++)
                    texture.SetPixel(x, y, colours[x / 32 + 2 * (y / 32)]);
            var palette = Obj("Palette", null, true, 360, 160);
            ((RectTransform)palette.transform).sizeDelta = new Vector2(64, 64);
            Add<Image>(palette, ("sprite", new Sprite { name = "palette", texture = texture }));

            var canvas = Obj("Canvas");
            var levelData = ScriptableObject.CreateInstance<LevelData>();
            levelData.name = "NewLevel";
            Add<LevelDataEditor>(editor, ("offsetText", Label("OffsetText", canvas, "OFFSET: 0")), ("totalPieceText", Label("TotalPieceText", canvas)),
                ("totalBLockText", Label("TotalBlockText", canvas)), ("totalColorText", Label("TotalColorText", canvas)),
                ("picker", Add<CUIColorPicker>(Obj("ColorPicker", canvas))), ("selectedLevelData", levelData),
                ("slider", Add<Slider>(Obj("CamSizeSlider", canvas), ("minValue", 3f), ("maxValue", 12f), ("value", 5f))), ("rect", palette.transform));
        }

        /// <summary>A hint segment: two end points with their numbers, and the line between them.</summary>
        static GameObject Segment(string name, Transform parent, bool active, Vector2 a, Vector2 b)
        {
            var segment = Obj(name, parent, active);
            foreach (var (end, at) in new[] { ("A", a), ("B", b) })
                Add<TextMesh>(Obj(end, segment.transform, true, at.x, at.y));
            Add<LineRenderer>(Obj("Line", segment.transform), ("startColor", Color.clear), ("endColor", Color.clear));
            return segment;
        }

        static void HintMaker()
        {
            MainCamera(5);
            var maker = Obj("HintMaker");
            Segment("SegmentTemplate", maker.transform, false, Vector2.zero, Vector2.zero);
            Add<hintmaker>(maker);
            var hint = Obj("Hint");
            Segment("Segment0", hint.transform, true, new Vector2(-2, 0), new Vector2(0, 2));
            Segment("Segment1", hint.transform, true, new Vector2(0, 2), new Vector2(2, 0));
            Segment("Segment2", hint.transform, true, new Vector2(2, 0), new Vector2(0, -2));
            Add<Hint>(hint);
        }

        static void TestMap()
        {
            MainCamera(5);
            var prefabs = new[] { "Square", "Triangle", "Bar" }.Select(name =>
            {
                var prefab = Host.Asset(Obj(name));
                Add<SpriteRenderer>(prefab, ("sprite", Blank(name)));
                Add<BlockBuilder>(prefab);
                return prefab;
            }).ToArray();
            Add<LevelDataManager>(Obj("LevelDataManager"), ("prefabs", prefabs));
        }
    }
}
