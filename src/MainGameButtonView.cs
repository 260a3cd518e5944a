/*
 * Holds inspector-assigned references for one upgrade button row and hands them out through
 * get/set properties. MainGameButtonController uses them to draw the level, cost, value, progress
 * and buff state. The button's Image is the only reference fetched at run time, on first access.
 */
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MainGameButtonView : MonoBehaviour
    {
        /// <summary>
        /// These serialized fields are filled in the inspector; a missing reference shows up only
        /// when the controller touches that property.
        /// </summary>
        [SerializeField]
        private Text m_NameText;
        [SerializeField]
        private Text m_LevelText;
        [SerializeField]
        private Text m_ValueText;
        /// <summary>
        /// The cost text is TextMeshPro, while the other labels are legacy UI Text.
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI m_UpgradeCostText;
        [SerializeField]
        private Image m_IconImage;
        [SerializeField]
        private Image m_ArrowImage;
        [SerializeField]
        private Button m_Button;
        [SerializeField]
        private Button m_BgButton;
        [SerializeField]
        private Image m_Progress;
        [SerializeField]
        private RectTransform m_ProgressStar;
        [SerializeField]
        private SkeletonGraphic m_BigUpdateEffect;
        [SerializeField]
        private Text m_BuffText;
        [SerializeField]
        private Transform m_BuffRoot;

        /// <summary>
        /// Not serialized; BtnImage fills it from m_Button on first read.
        /// </summary>
        private Image m_BtnImage;

        public Text NameText
        {
            get
            {
                return m_NameText;
            }

            set
            {
                m_NameText = value;
            }
        }

        public Text LevelText
        {
            get
            {
                return m_LevelText;
            }

            set
            {
                m_LevelText = value;
            }
        }

        public Text ValueText
        {
            get
            {
                return m_ValueText;
            }

            set
            {
                m_ValueText = value;
            }
        }

        public Button Button
        {
            get
            {
                return m_Button;
            }

            set
            {
                m_Button = value;
            }
        }

        public Image IconImage
        {
            get
            {
                return m_IconImage;
            }

            set
            {
                m_IconImage = value;
            }
        }

        public Image ArrowImage
        {
            get
            {
                return m_ArrowImage;
            }

            set
            {
                m_ArrowImage = value;
            }
        }

        public TextMeshProUGUI UpgradeCostText
        {
            get
            {
                return m_UpgradeCostText;
            }

            set
            {
                m_UpgradeCostText = value;
            }
        }

        /// <summary>
        /// The controller writes fillAmount, which only changes the drawing when the Image uses the
        /// Filled type.
        /// </summary>
        public Image ProgressBar
        {
            get
            {
                return m_Progress;
            }

            set
            {
                m_Progress = value;
            }
        }

        /// <summary>
        /// The controller moves this by anchoredPosition and flashes its scale on each level-up of
        /// the matching skill.
        /// </summary>
        public RectTransform ProgressStar
        {
            get
            {
                return m_ProgressStar;
            }

            set
            {
                m_ProgressStar = value;
            }
        }

        /// <summary>
        /// Plays the non-looping animation named "animation" when the progress bar fills.
        /// </summary>
        public SkeletonGraphic BigUpdateEffect
        {
            get
            {
                return m_BigUpdateEffect;
            }

            set
            {
                m_BigUpdateEffect = value;
            }
        }

        public Image BtnImage
        {
            get
            {
                // Uses Unity's null check, so a destroyed Image is also fetched again; a value
                // assigned through the setter is kept until then.
                if (m_BtnImage == null)
                {
                    m_BtnImage = m_Button.GetComponent<Image>();
                }
                return m_BtnImage;
            }

            set
            {
                m_BtnImage = value;
            }
        }

        public Text BuffText
        {
            get
            {
                return m_BuffText;
            }

            set
            {
                m_BuffText = value;
            }
        }
        /// <summary>
        /// The controller shows and hides this by setting localScale to one or zero, so it stays
        /// active while hidden.
        /// </summary>
        public Transform BuffRoot
        {
            get
            {
                return m_BuffRoot;
            }

            set
            {
                m_BuffRoot = value;
            }
        }

        /// <summary>
        /// This and Button both end up calling the same controller callback, but Button goes
        /// through ButtonClickStay instead of onClick.
        /// </summary>
        public Button BgButton
        {
            get
            {
                return m_BgButton;
            }

            set
            {
                m_BgButton = value;
            }
        }
    }
}
