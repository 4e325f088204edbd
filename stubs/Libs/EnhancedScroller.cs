// Stand-in for the EnhancedScroller list asset (EnhancedUI.EnhancedScroller): a scrolling list
// that asks its delegate how many cells there are and has the delegate make each one. Cells are
// instantiated from the delegate's prefab under the scroller's container and recycled on the next
// reload. Unlike the asset, every cell is made, not only the visible ones, and nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);

        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);

        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        // The index of the data this cell shows, set by the scroller.
        public int dataIndex;
    }

    public class EnhancedScroller : MonoBehaviour
    {
        private IEnhancedScrollerDelegate delegate_;
        private bool reloadPending_;
        private RectTransform recycledContainer_;
        private readonly List<EnhancedScrollerCellView> activeCells_ = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> recycledCells_ = new List<EnhancedScrollerCellView>();
        private readonly Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView> prefabOf_ = new Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView>();
        private readonly List<float> cellOffsets_ = new List<float>();
        private float scrollSize_;

        // The object that the cells sit under; it moves as the list scrolls. Made when the
        // scroller wakes, so it is null before that.
        public RectTransform _container { get; private set; }

        // Setting the delegate has the list rebuilt on the scroller's next frame.
        public IEnhancedScrollerDelegate Delegate
        {
            get { return delegate_; }
            set
            {
                delegate_ = value;
                reloadPending_ = true;
            }
        }

        private void Awake()
        {
            MakeContainers();
        }

        private void Update()
        {
            if (reloadPending_)
            {
                ReloadData();
            }
        }

        private void MakeContainers()
        {
            if (_container != null)
            {
                return;
            }
            GameObject container = new GameObject("Container", typeof(RectTransform));
            container.transform.SetParent(transform, false);
            _container = container.GetComponent<RectTransform>();

            // Recycled cells wait under an inactive object.
            GameObject recycled = new GameObject("Recycled Cells", typeof(RectTransform));
            recycled.transform.SetParent(transform, false);
            recycled.SetActive(false);
            recycledContainer_ = recycled.GetComponent<RectTransform>();
        }

        // Recycles the current cells, asks the delegate for the count and a cell for each data
        // index, lines them up in the container and scrolls to the given share of the list.
        public void ReloadData(float scrollPositionFactor = 0)
        {
            reloadPending_ = false;
            MakeContainers();
            foreach (EnhancedScrollerCellView cell in activeCells_)
            {
                if (cell == null)
                {
                    continue;
                }
                cell.transform.SetParent(recycledContainer_, false);
                cell.dataIndex = 0;
                recycledCells_.Add(cell);
            }
            activeCells_.Clear();
            cellOffsets_.Clear();
            scrollSize_ = 0f;
            if (delegate_ == null)
            {
                SetScrollPosition(0f);
                return;
            }

            int count = delegate_.GetNumberOfCells(this);
            for (int dataIndex = 0; dataIndex < count; dataIndex++)
            {
                float size = delegate_.GetCellViewSize(this, dataIndex);
                cellOffsets_.Add(scrollSize_);
                EnhancedScrollerCellView cell = delegate_.GetCellView(this, dataIndex, dataIndex);
                if (cell != null)
                {
                    cell.dataIndex = dataIndex;
                    cell.transform.SetParent(_container, false);
                    cell.transform.localPosition = new Vector3(0f, -scrollSize_, 0f);
                    activeCells_.Add(cell);
                }
                scrollSize_ += size;
            }
            SetScrollPosition(scrollPositionFactor * scrollSize_);
        }

        // A recycled cell made from the same prefab if there is one, else a new copy of it.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            MakeContainers();
            for (int i = 0; i < recycledCells_.Count; i++)
            {
                EnhancedScrollerCellView recycled = recycledCells_[i];
                EnhancedScrollerCellView prefab;
                if (recycled != null && prefabOf_.TryGetValue(recycled, out prefab) && prefab == cellPrefab)
                {
                    recycledCells_.RemoveAt(i);
                    return recycled;
                }
            }
            EnhancedScrollerCellView cell = Object.Instantiate(cellPrefab);
            cell.transform.SetParent(_container, false);
            cell.transform.localPosition = Vector3.zero;
            cell.transform.localRotation = Quaternion.identity;
            prefabOf_[cell] = cellPrefab;
            return cell;
        }

        // Scrolls so that the cell of the given data index is at the top of the list.
        public void JumpToDataIndex(int dataIndex)
        {
            if (dataIndex < 0 || dataIndex >= cellOffsets_.Count)
            {
                return;
            }
            SetScrollPosition(cellOffsets_[dataIndex]);
        }

        private void SetScrollPosition(float position)
        {
            _container.anchoredPosition = new Vector2(0f, position);
        }
    }
}
