using UnityEngine;
using UnityEngine.UI;

public class Note : MonoBehaviour
{
    public void Start()
    {
        // Legend swatches coloured in child order. When there are fewer than five images, the
        // colours are set as far as they go, and the index error is ignored.
        try
        {
            Image[] entry = GetComponentsInChildren<Image>();
            entry[0].color = Node.startNodeColor;
            entry[1].color = Node.targetNodeColor;
            entry[2].color = Node.queueNodeColor;
            entry[3].color = Node.visitedNodeColor;
            entry[4].color = Node.defaultNodeColor;
        }
        catch
        {

        }
    }

}
