/*
 * Lets the user pick a gravity preset and spawn items. Preset buttons set Physics.gravity from
 * their Gravity component and stay disabled while selected. Item buttons activate their item at
 * the matching anchor point, and reset restores items and buttons. Start sets gravity to -9.8 on Y
 * and disables the initially selected button.
 */
using UnityEngine;

public class GravityController : MonoBehaviour {

    public Transform[] itemPoints;
    public Item[] items;
    public UIButton[] itemButtons;
    public UIButton gravitySelected;
    public UIButton earthButton;
    int currentGravity;
    int currentIndex;

	void Start ()
    {
        gravitySelected.isEnabled = false;
        Time.timeScale = 1f;
        Physics.gravity = new Vector3(0f, -9.8f, 0f);
    }
    public void OnGravitySelection()
    {
        if(gravitySelected!=null)        
            gravitySelected.isEnabled = true;
        
        // UIButton.current is the button that raised the event, so this handler must be wired only
        // to buttons that carry a Gravity component.
        Physics.gravity = UIButton.current.GetComponent<Gravity>().gravity;
        gravitySelected = UIButton.current;
        gravitySelected.isEnabled = false;

        // earthButton is enabled whenever the chosen button's name differs from this literal, so
        // the user can switch back to it.
        if (gravitySelected.name != "EartButton")
            earthButton.isEnabled = true;
        else
            earthButton.isEnabled = false;
        
    }

    public void OnSelectObject()
    {
        // itemIndex indexes both items and itemPoints, so both arrays must be long enough. The
        // button disables itself, so each item is placed once until reset.
        currentIndex = UIButton.current.GetComponent<ItemSelector>().itemIndex;
        UIButton.current.isEnabled = false;
        items[currentIndex].gameObject.SetActive(true);
        
        // Parenting the item, then zeroing its local position and rotation, snaps it onto its
        // anchor so it follows that anchor.
        items[currentIndex].transform.parent = itemPoints[currentIndex];
        items[currentIndex].transform.localPosition = Vector3.zero;
        items[currentIndex].transform.localRotation = Quaternion.identity;
    }
    public void OnReset()
    {
        // The loop bound comes from items but also indexes itemButtons, so itemButtons needs at
        // least items.Length entries. The gravity lines also require UIButton.current to carry a
        // Gravity component.
        for(int i=0; i<items.Length;i++)
        {
            items[i].Reset();
            itemButtons[i].isEnabled = true;
            gravitySelected.isEnabled = true;
            earthButton.isEnabled = false;
            Physics.gravity = UIButton.current.GetComponent<Gravity>().gravity;
            gravitySelected = UIButton.current;
        }
    }
}
