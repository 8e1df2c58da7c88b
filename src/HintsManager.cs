/*
 * Picks one hint from a fixed list at random when the object starts and shows it on the UILabel
 * attached to the same GameObject.
 */
using UnityEngine;


public class HintsManager : MonoBehaviour
{
    System.Collections.Generic.List<string> Hints;

    void Start()
    {
        Hints = new System.Collections.Generic.List<string>();

        Hints.Add("You can change the way you move Captain Oil from the menu");
        Hints.Add("Stuck on a hard level? Get some Super Ninjas to help!");
        Hints.Add("Super Ninjas and removing Ads can be purchased from the store");
        Hints.Add("You need at least one star to pass a level");
        Hints.Add("You need 8 stars to open each special level");
        Hints.Add("Levels 5, 10, 15, 20, 25 and 30 are time based! Make sure you're fast.");
        Hints.Add("You need 6 tokens to unlock a new world");
        Hints.Add("You collect one token each time you finish a special level");

        // The integer overload of Random.Range excludes the upper bound, so the index runs from 0
        // to Count minus 1 and never overruns the list.
        int i = Random.Range(0, Hints.Count);

        this.gameObject.GetComponent<UILabel>().text = Hints[i];
    }

}
