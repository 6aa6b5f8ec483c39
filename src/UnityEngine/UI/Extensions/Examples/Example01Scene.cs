/*
 * Builds twenty cells labelled "Cell 0" to "Cell 19" at startup and passes them to the serialized
 * Example01ScrollView through UpdateData.
 */
namespace UnityEngine.UI.Extensions.Examples
{
    using System.Linq;
    using UnityEngine.UI.Extensions.EasingCore;

    public class Example01Scene : MonoBehaviour
    {
        [SerializeField]
        private Example01ScrollView scrollView;

        // Use this for initialization
        private void Start()
        {
            var data = Enumerable.Range(0, 20).Select(i => new Example01CellDto { Message = "Cell " + i }).ToList();
            scrollView.UpdateData(data);
        }
    }
}
