/*
 * Syncs pooled MailItem rows with the mail's items on enable: row i shows item i. Missing rows are
 * instantiated into container, and surplus rows are freed, which hides them. With 3 items and 5
 * rows, rows 3 and 4 hide.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailMenu : MonoBehaviour {
    public GameObject mailItemPref;
    public Transform container;

    public List<MailItem> mailItems = new List<MailItem>();

    public void OnEnable() {
        FastItem[] items = Core.pis.mail.items.ToArray();
        int count = Mathf.Max(items.Length, mailItems.Count);
        for (int i = 0; i < count; i++) {
            if (items.Length > i && mailItems.Count > i) {
                mailItems[i].SetMailItem(items[i]);
            } else if (items.Length > i && mailItems.Count <= i) {
                MailItem mail = Instantiate(mailItemPref, container).GetComponent<MailItem>();
                mail.SetMailItem(items[i]);
                mailItems.Add(mail);
            } else if (items.Length <= i && mailItems.Count > i) {
                mailItems[i].free = true;
            }
        }
    }
}
