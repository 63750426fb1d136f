/*
 * Shows one shared confirm/cancel dialog from the scene, sets its text, and wires each button to
 * hide the dialog and then run the caller's callback. Callers reach it through Instance, which
 * finds and hides it on first use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameLogic.Common;

namespace GameLogic.BYComponent
{
    public class MessageBox : MonoBehaviour
    {
        public Button btnConfirm;
        public Button btnCancel;
        public Text txtContent;

        private static MessageBox _instance;

        public static MessageBox Instance
        {
            get
            {
                // The dialog is found once, by path under Launcher/UIManager, and then cached.
                // Hiding it here leaves it closed until Show is called.
                if (_instance == null)
                {
                    _instance = GameObject.Find("Launcher/UIManager").transform.FindChild("MessageBox").GetComponent<MessageBox>();
                    _instance.Hide();
                }
                return _instance;
            }
        }

        public void Show(string content, Action onConfirm, Action onCancel)
        {
            // Clearing the listeners first stops callbacks from an earlier Show from firing
            // alongside the new ones.
            btnConfirm.onClick.RemoveAllListeners();
            btnCancel.onClick.RemoveAllListeners();
            btnConfirm.onClick.AddListener(() =>
            {
                // Each button hides the box, then runs its callback, if any, which may show the
                // box again.
                Hide();
                if (onConfirm != null)
                    onConfirm();
            });
            btnCancel.onClick.AddListener(() =>
            {
                Hide();
                if (onCancel != null)
                    onCancel();
            });

            txtContent.text = content;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
