using UnityEngine;

/// <summary>
/// Holds the rubbish game's best score for the other scripts.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager gameManager;
    public float lajiyuzuigaodefen;
    void Awake ()
    {
        gameManager = this;
    }
}
