/*
 * A UI Text that, on Start, takes the shared game font and, if an id is set, its localized string.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    [System.Serializable]
    public class MWLocalizeText : Text
    {
        public string localizedId;

        void Start()
        {
            if (MWLocalize.GameFont != null)
            {
                this.font = MWLocalize.GameFont;
                // When GameFont is null, neither the font nor the text is changed.
                if (localizedId != string.Empty)
                {
                    this.text = MWLocalize.GetData(localizedId);
                }
            }
        }
    }
}
