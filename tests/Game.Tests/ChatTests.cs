/*
 * Exercises chat layout and the asset helpers the chat relies on. Each test builds a chat grid
 * with NewChat, appends text runs, images and animated faces, and checks the children's text,
 * anchored positions and the grid height. Texts and Positions read the chat's children in sibling
 * order, so assertions index runs in the order they were appended. Shown samples an animated image
 * frame by frame, and Remove destroys an object and steps a frame so the destroy completes before
 * later checks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chat rich text, animated faces, the word filter and sprite lookup.</summary>
    [Collection("Game")]
    public class ChatTests
    {
        /// <summary>A chat grid as a view holds it: text runs are 10 wide a character at size 20.</summary>
        private static ChatManager NewChat(float width)
        {
            // The width set here is the line width the chat wraps at. The height starts at zero
            // and the assertions expect the chat to grow it as lines are added.
            GameObject go = new GameObject("Chat");
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, 0);
            ChatManager chat = go.AddComponent<ChatManager>();
            // Init runs with its default argument here. The multiline test calls Init(false) again
            // on a second chat to get unwrapped text.
            chat.Init();
            return chat;
        }

        private static Text[] Texts(ChatManager chat)
        {
            // Children without a Text component, such as images and faces, are filtered out, so
            // indexes count text runs only.
            return Enumerable.Range(0, chat.transform.childCount).Select(i => chat.transform.GetChild(i).GetComponent<Text>()).Where(t => t != null).ToArray();
        }

        private static Vector2[] Positions(ChatManager chat)
        {
            // Every child is cast to RectTransform, so the array includes images and faces as well
            // as text runs.
            return Enumerable.Range(0, chat.transform.childCount).Select(i => ((RectTransform)chat.transform.GetChild(i)).anchoredPosition).ToArray();
        }

        private static void Remove(Component component)
        {
            GameObject.Destroy(component.gameObject);
            // Unity destroys objects at the end of the frame, so one step makes the object really
            // gone before the next assertion or test.
            Frames.Step();
        }

        /// <summary>The sprite names an animated image shows, in order, over the given seconds.</summary>
        private static List<string> Shown(Image image, float seconds)
        {
            List<string> shown = new List<string>();
            // Frames run until the game clock has advanced by the given seconds, so the number of
            // samples depends on the frame step.
            float end = Time.time + seconds;
            while (Time.time < end)
            {
                Frames.Step();
                string name = image.sprite == null ? null : image.sprite.name;
                // Only changes are recorded. A sprite held for several frames appears once, and
                // frames with no sprite add nothing.
                if (name != null && (shown.Count == 0 || shown[shown.Count - 1] != name))
                    shown.Add(name);
            }
            return shown;
        }

        [Fact]
        public void LongTextWrapsWithItsOverflowOnTheNextLine()
        {
            ChatManager chat = NewChat(200);
            // At size 20 a character is 10 wide, so the 200-wide chat fits 20 characters. That
            // puts "a" to "t" on the first line and the remaining 6 on the second. The colour
            // string is expected to give RGBA 255, 128, 0, 128.
            chat.Append("abcdefghijklmnopqrstuvwxyz", 0, "0xFF800080", true);
            Text[] texts = Texts(chat);
            Assert.Equal(new[] { "abcdefghijklmnopqrst", "uvwxyz" }, texts.Select(t => t.text));
            // Lines sit 30 apart in these expectations, with the first at y -10 and the second at
            // -40. The grid height is expected to be 80 once both lines exist.
            Assert.Equal(new Vector2(0, -10), texts[0].rectTransform.anchoredPosition);
            Assert.Equal(new Vector2(0, -40), texts[1].rectTransform.anchoredPosition);
            Assert.Equal(80, ((RectTransform)chat.transform).sizeDelta.y);
            Assert.Equal(20, texts[1].fontSize);
            Assert.Equal((Color)new Color32(255, 128, 0, 128), texts[1].color);
            // With the true flag each run gets a child text of underscores, one per character: 20
            // under the first run and 6 under the second.
            Assert.Equal(new string('_', 20), texts[0].transform.GetChild(0).GetComponent<Text>().text);
            Assert.Equal(new string('_', 6), texts[1].transform.GetChild(0).GetComponent<Text>().text);

            // Hiding and showing the chat leaves the wrapped text and a following image in place.
            Assert.Equal(new Vector2(60, -40), chat.AppendImage("face", "face1_1_02").myRect.anchoredPosition);
            // The image is expected at x 60, right after the 6-character second line. Positions
            // are snapshotted here, and toggling the object off and on, then running 0.2 s, must
            // leave every child where it was.
            Vector2[] shown = Positions(chat);
            chat.gameObject.SetActive(false);
            chat.gameObject.SetActive(true);
            Frames.RunFor(0.2f);
            Assert.Equal(shown, Positions(chat));
            Remove(chat);
        }

        [Fact]
        public void ImagesAndFacesMoveWholeToTheNextLine()
        {
            ChatManager chat = NewChat(100);
            // Eight characters take 80 of the 100 width. The image, 30 wide judging by the face
            // placed at x 30, does not fit in the remaining 20, so it opens the second line at x
            // 0.
            chat.Append("abcdefgh");
            ChatImage image = chat.AppendImage("face", "face1_1_01");
            Assert.Equal(new Vector2(0, -40), image.myRect.anchoredPosition);
            Assert.Equal("face1_1_01", image.myRect.GetComponent<Image>().sprite.name);

            // The first 40-wide face fits after the image, spanning x 30 to 70. A second one would
            // reach 110, past 100, so it wraps to a new line at y -70.
            ChatFace face = chat.AppendFace("face", "#012", 0.2f, new Vector2(40, 40));
            Assert.Equal(new Vector2(30, -40), face.myRect.anchoredPosition);
            ChatFace next = chat.AppendFace("face", "#012", 0.2f, new Vector2(40, 40));
            Assert.Equal(new Vector2(0, -70), next.myRect.anchoredPosition);
            // The "#012" face name is expected to resolve to sprite face1_12_01 as its first shown
            // frame.
            Assert.Equal("face1_12_01", Shown(next.myRect.GetComponent<AnimationFace>(), 0.3f)[0]);

            // Offsets replace each other rather than adding up. After 5 then 2, x is 2, not 7.
            next.SetOffset(new Vector2(5, 0));
            next.SetOffset(new Vector2(2, 0));
            Assert.Equal(new Vector2(2, -70), next.myRect.anchoredPosition);
            Remove(chat);
        }

        [Fact]
        public void PastFiftyLinesTheOldestIsDroppedAndTheRestMoveUp()
        {
            // A width of 1000 keeps each short run on one row, so each NewLine adds exactly one
            // line.
            ChatManager chat = NewChat(1000);
            for (int i = 0; i < 60; i++)
            {
                chat.Append("L" + i);
                chat.NewLine();
            }
            // After 60 lines only 49 text runs are expected, starting at "L11". The survivors are
            // re-laid from the top: the first is at y -10 and the 49th at -10 - 48 × 30.
            Frames.Step();
            Text[] texts = Texts(chat);
            Assert.Equal(49, texts.Length);
            Assert.Equal("L11", texts[0].text);
            Assert.Equal(new Vector2(0, -10), texts[0].rectTransform.anchoredPosition);
            Assert.Equal(new Vector2(0, -10 - 48 * 30), texts[48].rectTransform.anchoredPosition);
            Remove(chat);
        }

        [Fact]
        public void ClicksOnTextAndImagesRunTheLuaCallback()
        {
            UnityDLL.LuaCustom.Lua.lua.DoString("ChatClicks = 0 function OnChatClick() ChatClicks = ChatClicks + 1 end");
            ChatManager chat = NewChat(300);
            // The text and the image share one Lua function, so one simulated click on each must
            // bring the Lua counter to 2.
            ChatText text = chat.Append("link", 20, "FFFFFF", false, UnityDLL.LuaCustom.Lua.GetFunction("OnChatClick"));
            ChatImage image = chat.AppendImage("face", "face1_1_01", new Vector2(30, 30), UnityDLL.LuaCustom.Lua.GetFunction("OnChatClick"));
            ExecuteEvents.Execute(text.m_transform.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            ExecuteEvents.Execute(image.m_transform.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Assert.Equal(2.0, LuaTest.Eval("ChatClicks")[0]);
            Remove(chat);
        }

        [Fact]
        public void MultilineHeightAndRelayoutFromTheTopLeft()
        {
            ChatManager chat = NewChat(100);
            // With a 40-high multiline step, the text fills line one and the image and face share
            // line two. That gives rows at y -10 and -50 and an expected height of 40 × 2 + 20.
            chat.SetMultilineHeight(40);
            ChatElement[] runs = { chat.Append("abcdefgh"), chat.AppendImage("face", "face1_1_01"), chat.AppendFace("face", "#012", 0.2f, new Vector2(20, 20)) };
            Assert.Equal(40 * 2 + 20, ((RectTransform)chat.transform).sizeDelta.y);
            Vector2[] laid = { new Vector2(0, -10), new Vector2(0, -50), new Vector2(30, -50) };
            Assert.Equal(laid, runs.Select(r => r.myRect.anchoredPosition));
            // Relaying out from the top-left with unchanged settings must reproduce the same
            // positions. After switching to 30, the second row moves up to y -40.
            chat.UpdateChatElement();
            Assert.Equal(laid, runs.Select(r => r.myRect.anchoredPosition));
            chat.SetMultilineHeight(30);
            chat.UpdateChatElement();
            Assert.Equal(new[] { new Vector2(0, -10), new Vector2(0, -40), new Vector2(30, -40) }, runs.Select(r => r.myRect.anchoredPosition));

            ChatManager single = NewChat(50);
            // After Init(false), a 10-character run, 100 wide at the default size, stays one whole
            // run in a 50-wide chat instead of wrapping.
            single.Init(false);
            single.Append("abcdefghij");
            Assert.Equal("abcdefghij", Texts(single)[0].text);
            Remove(chat);
            Remove(single);
        }

        [Fact]
        public void AnimatedFacesCycleTheirFrames()
        {
            GameObject go = new GameObject("face #012");
            AnimationFace face = go.AddComponent<AnimationFace>();
            // The "#012" form also renames the object to a quad tag carrying the first frame name.
            // The face then alternates frames 01 and 02 of set 12 at 0.2 s.
            face.Init(null, "face", "#012", 0.2f);
            Assert.Equal("face1_12_01", face.FaceName);
            Assert.Equal("face <quad name=face1_12_01 size=35 width=1 />", go.name);
            Assert.Equal(new[] { "face1_12_01", "face1_12_02", "face1_12_01" }, Shown(face, 1f).Take(3));

            AnimationFace fromResources = new GameObject("face2").AddComponent<AnimationFace>();
            // Init2 with a resource folder and a full sprite name cycles through three frames
            // before returning to the first.
            fromResources.Init2(null, "face", "face1_1_01", 0.1f);
            Assert.Equal(new[] { "face1_1_01", "face1_1_02", "face1_1_03", "face1_1_01" }, Shown(fromResources, 1f).Take(4));

            AnimationFace fromAssets = new GameObject("face3").AddComponent<AnimationFace>();
            // This Init2 overload takes a full sprite name directly and cycles frames 01 and 02
            // from it.
            fromAssets.Init2("ignored", "face1_12_01", 0.1f);
            Assert.Equal(new[] { "face1_12_01", "face1_12_02", "face1_12_01" }, Shown(fromAssets, 1f).Take(3));

            AnimationFace still = new GameObject("face4").AddComponent<AnimationFace>();
            // Initialised without a frame rate, the face shows no sprite name over half a second.
            still.Init(null, "face", "face1_1_01");
            Assert.Empty(Shown(still, 0.5f));
            Remove(face);
            Remove(fromResources);
            Remove(fromAssets);
            Remove(still);
        }

        [Fact]
        public void WordFilterAndSpriteLookup()
        {
            // The filter word list is read from the Lua config as one '|'-separated string. The
            // first and last words are used so both ends of the list are covered.
            string[] words = ((string)LuaTest.Eval("pb_conf.pb")[0]).Split('|');
            AssetsManager assets = AssetsManager.Get();
            string sentence = "one " + words[0] + " two " + words[words.Length - 1] + " three";
            // Each filtered word becomes a single '*'. ValidateTextBool is expected true for this
            // sentence and false for the clean one below, which passes through unchanged.
            Assert.Equal("one * two * three", assets.ValidateText(sentence));
            Assert.True(assets.ValidateTextBool(sentence));
            Assert.Equal("a clean sentence", assets.ValidateText("a clean sentence"));
            Assert.False(assets.ValidateTextBool("a clean sentence"));
            Assert.Equal("face1_1_02", assets.GetSprite("face1_1_02").name);
            // A sprite name with no match yields null rather than throwing.
            Assert.Null(assets.GetSprite("face9_9_01"));
        }
    }
}
