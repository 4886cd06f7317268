using UnityEngine;

/// <summary>
/// Shows the help page automatically on the first two plays; any click closes it.
/// </summary>
public class tishiButton : MonoBehaviour
{
    public GameObject tsym;
    // Start is called before the first frame update
    void Start()
    {
        if (GameMenu.Instance.PlayCount <= 2)
        {
            tsym.SetActive(true);
        }
        else
        {
            tsym.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (tsym.activeInHierarchy && Input.GetMouseButtonDown(0))
        {
            tsym.SetActive(false);
        }
    }
    public void ToggleHint()
    {
        if (tsym.activeInHierarchy)
        {
            tsym.SetActive(false);
        }
        else
        {
            tsym.SetActive(true);
        }
    }
}
