using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The slot widget, in this process: the start's scene is loaded, the test plays the slot's
    /// caller and reads the widget's state, and the scene is destroyed at the end.
    /// </summary>
    public class SlotTests
    {
        [Fact]
        public void TheSlotShowsItsItemRunsItsCallbackOnATapAndClears()
        {
            string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Application.persistentDataPath = folder;
            Debug.Output = TextWriter.Null;
            Start.GameScene.Register();
            SceneManager.LoadScene(Start.GameScene.Name);
            try
            {
                GameObject go = GameObject.Find("Canvas/Slot");
                var slot = go.GetComponent<SimpleUISlot>();
                var border = slot.GetModule<BorderUIModule>();
                Image borderImage = go.transform.Find("Border").GetComponent<Image>();
                Text text = go.transform.Find("Text").GetComponent<Text>(), description = go.transform.Find("Description").GetComponent<Text>();
                var icon = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
                object tapped = null;

                slot.Init("Stone", icon, Color.red);
                border.Border(true, 3);
                slot.GetModule<DescriptionUIModule>().SetDescription("Sharp");
                slot.SetCallback(o => tapped = o, 7);
                go.GetComponent<Button>().onClick.Invoke();
                Assert.Equal(("Stone", true, icon, Color.red), (text.text, slot.SlotImage.enabled, slot.SlotImage.sprite, slot.SlotImage.color));
                Assert.Equal((true, border.TirColors[3], "Sharp", (object)7), (borderImage.enabled, borderImage.color, description.text, tapped));

                slot.Clear();
                tapped = null;
                go.GetComponent<Button>().onClick.Invoke();
                Assert.Equal(("", false, (Sprite)null, Color.white), (text.text, slot.SlotImage.enabled, slot.SlotImage.sprite, slot.SlotImage.color));
                Assert.Equal((false, "", (object)null, true), (borderImage.enabled, description.text, tapped, slot.IsEmpty));
            }
            finally
            {
                Engine.Reset();
                Debug.Output = Console.Out;
                Directory.Delete(folder, true);
            }
        }
    }
}
