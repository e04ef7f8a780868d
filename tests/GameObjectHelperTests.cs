/*
 * Checks the three AddComponentType modes of GameObjectHelper on a GameObject that already has a
 * Text: OnlyOne hands back the existing component, Replace adds a new one and removes the old one
 * after a frame, and Add appends a second.
 */
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameObjectHelperTests : EngineTest
    {
        [Fact]
        public void OnlyOneKeepsTheComponentThatIsThere()
        {
            var go = new GameObject("pop");
            var first = go.AddComponent<Text>();

            Assert.Same(first, GameObjectHelper.AddComponent<Text>(go, AddComponentType.OnlyOne));
            Assert.Same(first, go.GetComponent<Text>(AddComponentType.OnlyOne));
            Assert.Single(go.GetComponents<Text>());
            // The overload taking a System.Type must also give back a component, here for a type
            // the object does not have yet.
            Assert.NotNull(GameObjectHelper.AddComponent(go, typeof(Image)));
        }

        [Fact]
        public void ReplaceDestroysTheOldOneAtTheEndOfTheFrame()
        {
            var go = new GameObject("pop");
            var old = go.AddComponent<Text>();

            var added = GameObjectHelper.AddComponent<Text>(go, AddComponentType.Replace);
            // The old component is removed only at the end of a frame, so one frame must run
            // before checking it.
            Host.RunFrames(1);

            Assert.NotSame(old, added);
            // Compared with == and not Assert.Null, because Unity's overloaded equality makes a
            // destroyed component equal null while the reference itself stays set.
            Assert.True(old == null);
            Assert.Same(added, Assert.Single(go.GetComponents<Text>()));
        }

        [Fact]
        public void AddAddsAnother()
        {
            var go = new GameObject("pop");
            go.AddComponent<Text>();

            GameObjectHelper.AddComponent<Text>(go, AddComponentType.Add);

            Assert.Equal(2, go.GetComponents<Text>().Length);
        }
    }
}
