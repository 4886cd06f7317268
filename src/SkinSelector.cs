using UnityEngine;
using UnityEngine.UI;

public class SkinSelector : MonoBehaviour
{
    public int skinIndex;
    // Start is called before the first frame update
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Records the chosen skin and moves the shared highlight frame onto this button.
    /// </summary>
    public void SelectSkin()
    {
        GameMenu.Instance.TileIndex = skinIndex;
        GameMenu.Instance.SelectionFrame.transform.position = gameObject.transform.position;
    }
}
