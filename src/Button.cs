/*
 * Acts as a tappable sprite button. A mouse-down shows the pressed sprite, and 0.33 seconds later
 * a coroutine restores the normal sprite and runs the action chosen by buttonType.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour
{
    public SpriteRenderer normal;
    public SpriteRenderer pressed;

    /// <summary>
    /// Selects the action in OnRelease: 0 shows the menu fade, 1 shows the result's interstitial, 2
    /// the leaderboard, 3 achievements, and 4 returns to the menu. Any other value only restores
    /// the sprites.
    /// </summary>
    public int buttonType;

    private void Start()
    {
        normal.gameObject.SetActive(true);
        pressed.gameObject.SetActive(false);
    }

    private void Update()
    {
    }

    public void OnRelease()
    {
        normal.gameObject.SetActive(true);
        pressed.gameObject.SetActive(false);

        if (buttonType == 0)
        {
            MenuController.GetInstance().fade.gameObject.SetActive(true);
        }
        else if (buttonType == 1)
        {
            GameController.GetInstance().result.ShowInterstitial();
        }
        else if (buttonType == 2)
        {
            MenuController.GetInstance().ShowLeaderboard();
        }
        else if (buttonType == 3)
        {
            MenuController.GetInstance().ShowAchievements();
        }
        else if (buttonType == 4)
        {
            GameController.GetInstance().GotoMenu();
        }
    }

    public void OnPress()
    {
        normal.gameObject.SetActive(false);
        pressed.gameObject.SetActive(true);

        StartCoroutine(CR_Release());
    }

    /// <summary>
    /// Unity sends OnMouseDown only when the object has a collider.
    /// </summary>
    private void OnMouseDown()
    {
        OnPress();
    }

    private IEnumerator CR_Release()
    {
        yield return new WaitForSeconds(0.33f);
        OnRelease();
    }
}
