/*
 * A Symbol is a fixed description of one reel symbol: its id, image, the number of rows it spans,
 * animation and sound names, draw order and priority. Two integer settings are turned into boolean
 * flags.
 */
namespace TalviVan
{
    public class Symbol
    {
        public Symbol(int id, string image, int rows, string animation, string apper_animation,int zindex, string sound , int priority , int remove , int animation_order)
        {
            ItemID = id;
            Image = image;
            Rows = rows;
            AnimationName = animation;
            Appear_Animation = apper_animation;
            Zindex = zindex;
            SoundName = sound;
            Priority = priority;
            // Only the value 1 gives true. Any other number, such as 0, 2 or -1, gives false.
            RemoveMask = remove == 1 ? true : false;
            Animation_order = animation_order == 1 ? true : false;
        }

        public int ItemID { get; private set; }

        public string Image { get; private set; }

        /// <summary>
        ///需要填写真实行数
        ///  当model配置为连续单格item时 填写为负数 -n  再GetItem时，已知这个是一个连续而且是最后一个，然后再返还前n个同id的pos
        /// </summary>
        public int Rows { get; private set; }
        
        public string AnimationName { get; private set; }

        public int Zindex { get; private set; }

        public string SoundName { get; private set; }

        public int Priority { get; private set; }

        public bool RemoveMask { get; private set; }

        public string Appear_Animation { get; private set; }

        public bool Animation_order { get; private set; }

        /// <summary>
        /// Because this is declared without override, it hides object.ToString. Calls made through
        /// an object reference do not reach it.
        /// </summary>
        public string ToString()
        {
            return "ItemID: " + ItemID + ", Rows: " + Rows + ", Image: " + Image +
                ",zindex: " + Zindex + ",Priority" + Priority;
        }
    }
}
