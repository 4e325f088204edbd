// Stand-in for the engine's UnityEngine.Rendering.SortingGroup: the draw order shared by a
// renderer and its children. Nothing is drawn; the order is kept.
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        private int sortingOrder_;

        public int sortingOrder
        {
            get { return sortingOrder_; }
            set { sortingOrder_ = value; }
        }
    }
}
