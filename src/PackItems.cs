using System.Collections.Generic;
using UnityEngine;

public class PackItems : MonoBehaviour {
    public GameObject outline;

    [Header("Case")]
    public bool Case;
    public GameObject caseItemPref;
    public Transform containerItems;
    public bool gameObj;

    public GridSlotsSystem grid;

    public List<FastItem> fastItems = new List<FastItem>();

    public void Start()
    {
        if (!Case)
            return;
        foreach (FastItem fastItem in fastItems)
        {
            EquipItem item = Instantiate(caseItemPref, containerItems).GetComponent<EquipItem>();
            item.SetEquipItem(fastItem);
        }
    }

    /// <summary>
    /// The list passed in becomes this pack's list, so later changes to it show up here too.
    /// </summary>
    public void AddItems(List<FastItem> fItems) {
        fastItems = fItems;
        //É preciso limpar todos os slots antes de adicionar um item caso contrario vai ser necessario verificar um por um
        //Maneira mais facil e rapida é apenas limpar todo os slots e adicionar os itens
        grid.SetEquipItem();
        foreach (FastItem fastItem in fastItems) {
            grid.AddEquipItem(fastItem,false);
        }
        if (gameObj)
        {
            gameObject.SetActive(true);
        }

    }

    public void AddPack()
    {
        // Without a mail object nothing is granted, but the pack is still closed.
        if(Core.pis.mail!=null)
        {
            foreach (FastItem fastItem in fastItems)
            {
                // Coins and defibrillators go to their counters; every other type goes to the
                // mail as a copy with a new id.
                if (fastItem.type == (int)TypeItem.coin)
                {
                    Core.pis.coins += fastItem.count;
                }
                else if (fastItem.type == (int)TypeItem.defibrillator)
                {
                    Core.pis.defibrillator += fastItem.count;
                }
                else
                {
                    Core.pis.mail.AddItem(fastItem.CloneWithOtherId(),true);
                }                
            }
        }
        if (gameObj)
        {
            gameObject.SetActive(false);
        }
    }

}
