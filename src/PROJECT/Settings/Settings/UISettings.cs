/*
 * Holds UI look settings as a ScriptableObject asset: a list pairing UIImageType values with
 * sprites, default and selected button colours, and a 0..1 fraction for the top-bar mouse-over
 * area. GetSprite resolves a sprite by linear search over the pairs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brisatec.Settings
{
    [CreateAssetMenu(menuName = "Brisatec/Settings/UI")]
    public class UISettings : ScriptableObject
    {
        [System.Serializable]
        public class UIImage
        {
            public UIImageType type;
            public Sprite sprite;

            public UIImageType UIImageType
            {
                get { return type; }
            }

            public Sprite Sprite
            {
                get { return sprite; }
            }
        }

        /// <summary>
        /// Hidden from the default inspector; scanned in order by GetSprite.
        /// </summary>
        [HideInInspector]
        public List<UIImage> uiImages;

        [Header("Buttons")]
        [SerializeField] private Color defaultButtonColor;
        [SerializeField] private Color selectedButtonColor;


        [Header("Top Bar")]
        [SerializeField][Range(0f, 1f)] private float topBarAreaMouseOverPercent;


        public Color DefaultButtonColor
        {
            get { return defaultButtonColor; }
        }

        public Color SelectedButtonColor
        {
            get { return selectedButtonColor; }
        }

        
        /// <summary>
        /// The first entry with a matching type wins; returns null when no entry matches or when
        /// that entry's sprite is unset.
        /// </summary>
        public Sprite GetSprite(UIImageType type)
        {
            for (int i = 0; i < uiImages.Count; i++)
            {
                if (uiImages[i].UIImageType == type)
                {
                    return uiImages[i].Sprite;
                }
            }

            return null;
        }


        public float TopBarAreaMouseOverPercent
        {
            get { return topBarAreaMouseOverPercent; }
        }
    }
}
