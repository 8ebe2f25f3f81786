using UnityEngine;
using UnityEngine.UI;

namespace soltenor
{
    /// <summary>
    /// Notify window for gameplay.
    /// </summary>
    public class NotifyWindow : MonoBehaviour
    {
        private Text mTitle;    // title text component.
        private Text mText;     // text component.

        // display notification.
        public void Display(string title, string text)
        {
            // get panel.
            gameObject.SetActive(true);            

            // set text.
            mTitle.text = title;
            mText.text = text;
        }

        // main entry of the class.
        protected void Awake()
        {
            // component(s).
            mTitle = gameObject.transform.Find("Title").GetComponent<Text>();
            mText = gameObject.transform.Find("Text").GetComponent<Text>();
        }
    }
}
