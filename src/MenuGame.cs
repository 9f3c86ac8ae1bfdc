/*
 * Every header toggle of this tabbed menu calls Filter, which shows the panel at the same index
 * and sets the title, while Update refreshes the coin and defibrillator counts and the badges each
 * frame. Tab indices are fixed: 0 holds the equipment panel and the nickname field, 1 the
 * inventory and 4 the shop, so menu, buttonHead, spriteMenu and nameMenu must line up by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuGame : MonoBehaviour
{
    public GameObject[] menu;
    public Toggle[] buttonHead;
    public Sprite[] spriteMenu;
    public string[] nameMenu;
    public InputField textMenu;
    public Image imageMenu;
    public Color press;

    private int currentMenu = -1;

    public Text coins;
    public Text defibrillators;
    public DialogeMessage dialogeMessage;

    public InfoCount infoCountAbilities;
    public InfoCount infoCountShop;

    private void Awake()
    {
        for (int i = 0; i < buttonHead.Length; i++)
        {
            // Copying to a local inside the loop gives each listener its own toggle; it runs on
            // both checking and unchecking.
            Toggle toggle = buttonHead[i];
            toggle.onValueChanged.AddListener((b) => Filter(toggle));
        }
    }

    public void Update()
    {
        coins.text = Core.pis.coins.ToString();
        defibrillators.text = Core.pis.defibrillator.ToString();

        // Badges show a count only when it is positive and are hidden at zero.
        if (Core.pis.ability > 0)
            infoCountAbilities.SetText(Core.pis.ability.ToString());
        else
            infoCountAbilities.SetActive(false);

        if (Core.pis.mail.items.Count > 0)
            infoCountShop.SetText(Core.pis.mail.items.Count.ToString());
        else
            infoCountShop.SetActive(false);
    }

    public void ChangeNickName()
    {
        // Editing the title as a nickname is allowed only on tab 0.
        if (currentMenu == 0)
        {
            textMenu.GetComponent<Image>().enabled = true;
            textMenu.readOnly = false;
        }
    }

    public void SaveNickName()
    {
        if (currentMenu == 0)
        {
            textMenu.GetComponent<Image>().enabled = false;
            textMenu.readOnly = true;
            Core.pis.nickName = textMenu.text;
        }
    }

    public void Filter(Toggle t)
    {
        // If t is not in buttonHead the index stays 0 and the first panel opens.
        int index = 0;

        for (int i = 0; i < buttonHead.Length; i++)
        {
            if (buttonHead[i] == t)
                index = i;

            menu[i].SetActive(false);
            // Every header gets the press colour, then the chosen one is set back to white.
            buttonHead[i].GetComponent<Image>().color = press;
        }
        menu[index].SetActive(true);
        imageMenu.sprite = spriteMenu[index];

        // Tab 0 shows the editable nickname; the others show a localized name from nameMenu with
        // the field disabled.
        if (index == 0)
        {
            textMenu.text = Core.pis.nickName;
            textMenu.enabled = true;
        }
        else
        {
            textMenu.text = TORVORO.Localization.LocalizationManager.Localize(nameMenu[index]);
            textMenu.enabled = false;
        }

        t.GetComponent<Image>().color = Color.white;
        currentMenu = index;
    }

    public void Tap()
    {
        Core.sound.AudioTap();
    }

    public InventoryMenu getInventory()
    {
        return menu[1].GetComponent<InventoryMenu>();
    }

    public EquipmentMenu getEquipment()
    {
        return menu[0].GetComponent<EquipmentMenu>();
    }

    public ShopMenu getShop()
    {
        return menu[4].GetComponent<ShopMenu>();
    }

    public void ShowShop()
    {
        Filter(buttonHead[4]);
    }

    public void ShowShop(int type)
    {
        Filter(buttonHead[4]);
        // Opens the shop tab, then selects the shop category.
        menu[4].GetComponent<ShopMenu>().clickType(type);
    }

    public void ShowInventory()
    {
        Filter(buttonHead[1]);
    }

    public void SetDialogeMessage(bool value, string message = "")
    {
        dialogeMessage.SetMessage(value, message);
    }

    public void DisactiveDialogeMessage()
    {
        SetDialogeMessage(false, string.Empty);
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }
}
