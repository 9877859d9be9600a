/*
 * Colors a legend's first five images, in order, with the start, target, queued, visited and
 * default node colors. If fewer are found, the exception is caught and the ones already set
 * remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class Note : MonoBehaviour
{
    public void Start()
    {
        try
        {
            Image[] swatches = GetComponentsInChildren<Image>();
            swatches[0].color = Node.startNodeColor;
            swatches[1].color = Node.targetNodeColor;
            swatches[2].color = Node.queueNodeColor;
            swatches[3].color = Node.visitedNodeColor;
            swatches[4].color = Node.defaultNodeColor;
        }
        catch
        {

        }
    }

}
