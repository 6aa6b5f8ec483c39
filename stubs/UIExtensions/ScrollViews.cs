// Stand-in for the UI Extensions scroll view examples: each scroll view shows one cell, a child
// object with a Text, per item given to UpdateData. EasingCore is only the namespace the examples
// import.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions.EasingCore
{
    public enum Ease { Linear }
}

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example01CellDto { public string Message; }
    public class Example02CellDto { public string Message; }
    public class Example03CellDto { public string Message; }

    public abstract class CellScrollView<TItemData> : MonoBehaviour
    {
        protected abstract string MessageOf(TItemData item);

        public void UpdateData(IList<TItemData> itemData)
        {
            foreach (Transform cell in transform) Destroy(cell.gameObject);
            foreach (TItemData item in itemData)
            {
                GameObject cell = new GameObject("Cell", typeof(RectTransform), typeof(Text));
                cell.transform.SetParent(transform);
                cell.GetComponent<Text>().text = MessageOf(item);
            }
        }
    }

    public class Example01ScrollView : CellScrollView<Example01CellDto> { protected override string MessageOf(Example01CellDto item) { return item.Message; } }
    public class Example02ScrollView : CellScrollView<Example02CellDto> { protected override string MessageOf(Example02CellDto item) { return item.Message; } }
    public class Example03ScrollView : CellScrollView<Example03CellDto> { protected override string MessageOf(Example03CellDto item) { return item.Message; } }
}
