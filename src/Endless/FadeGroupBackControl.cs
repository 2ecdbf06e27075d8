/*
 * Handles taps on the twelve zodiac images of the home screen. Each OnZoomImage handler passes a
 * zero-based index to ShowZodiac. A bought zodiac goes straight to GameControl's OnPostCardView
 * coroutine. An unbought one opens a purchase dialog over the hidden home group, with the buy
 * button shown only if CheckCanBuyZodiac allows it. OnClickImage buys the last index shown and
 * opens its postcard, and OnClickBack closes the dialog. ShowZodiac turns off
 * RayCasterForZodiacImages.throwRayCast, and OnClickBack turns it back on.
 */
using UnityEngine;

namespace Endless
{
    public class FadeGroupBackControl : MonoBehaviour
    {

        private ZodiacBuyControl m_zodiacBuyControl;
        private ZodiacImageControl m_zodiacImageControl;
        private BuyButtonControl m_buyButtonControl;
        private CanvasGroupFade m_homeFrontGroup;
        private GameObject m_zodiacDialog;
        private GameObject m_buyButton;
        private GameObject m_zodiacImageCanvas;
        private GameControl m_gameControl;
        private GameFrontCanvasControl m_gameFrontCanvasControl;
        private int m_zodiacNumber;

        /// <summary>
        /// Set once a postcard view has been started, by ShowZodiac or OnClickImage.
        /// </summary>
        public bool isPostCardScene;
        /// <summary>
        /// True while the purchase dialog is open; both dialog buttons clear it.
        /// </summary>
        public bool isPostCardShow; 


        void Awake()
        {
            m_zodiacBuyControl=GameObject.Find("HomeFrontCanvas").GetComponent<ZodiacBuyControl>();
            m_homeFrontGroup=GameObject.FindWithTag("HomeFront").GetComponent<CanvasGroupFade>();
            m_zodiacDialog=transform.FindChild("ZodiacDialog").gameObject;
            m_buyButton=m_zodiacDialog.transform.FindChild("BuyButton").gameObject;
            m_buyButtonControl=transform.FindChild("ZodiacDialog").GetComponent<BuyButtonControl>();
            m_zodiacImageControl=Camera.main.gameObject.GetComponent<ZodiacImageControl>();
            m_gameControl = Camera.main.gameObject.GetComponent<GameControl>();
            m_zodiacImageCanvas=GameObject.Find("ZodiacImageCanvas");
        }



        /// <summary>
        /// Button handlers: OnZoomImageN shows zodiac N-1.
        /// </summary>
        public void OnZoomImage1()
        {
            ShowZodiac(0);
        }

         public void OnZoomImage2()
        {
            ShowZodiac(1);
        }

        public void OnZoomImage3()
        {
            ShowZodiac(2);
        }

        public void OnZoomImage4()
        {
            ShowZodiac(3);
        }

        public void OnZoomImage5()
        {
            ShowZodiac(4);
        }

        public void OnZoomImage6()
        {
            ShowZodiac(5);
        }

        public void OnZoomImage7()
        {
            ShowZodiac(6);
        }

        public void OnZoomImage8()
        {
            ShowZodiac(7);
        }

        public void OnZoomImage9()
        {
            ShowZodiac(8);
        }

        public void OnZoomImage10()
        {
            ShowZodiac(9);
        }

        public void OnZoomImage11()
        {
            ShowZodiac(10);
        }

        public void OnZoomImage12()
        {
            ShowZodiac(11);
        }

        /// <summary>
        /// Buys m_zodiacNumber, the index stored by the last ShowZodiac, so ShowZodiac must run
        /// first.
        /// </summary>
        public void OnClickImage()
        {
            isPostCardShow = false;
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1f);
            m_zodiacBuyControl.BuyZodiac(m_zodiacNumber);
            m_zodiacDialog.SetActive(false);
            m_homeFrontGroup.gameObject.SetActive(true);

            // Starts the coroutine by name on GameControl's component, not on this one.
            m_gameControl.StartCoroutine("OnPostCardView", m_zodiacNumber);
            isPostCardScene = true;

        }

        public void OnClickBack()
        {
            isPostCardShow = false;
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1f);
            m_zodiacDialog.SetActive(false);
            m_homeFrontGroup.gameObject.SetActive(true);
            // Turns the image raycasts back on, which ShowZodiac turned off.
            RayCasterForZodiacImages.throwRayCast = true;
        }

        public void ShowZodiac(int num)
        {
            // Stored for OnClickImage to buy.
            m_zodiacNumber = num;
            
            if(m_zodiacBuyControl.CheckBoughtZodiac(num))
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1f);
                m_gameControl.StartCoroutine("OnPostCardView", num);
                isPostCardScene = true;
            }
            else
            {
                isPostCardShow = true;
                SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1f);
                m_zodiacDialog.SetActive(true);
                m_buyButtonControl.SetImage(num);
                m_homeFrontGroup.gameObject.SetActive(false);
                if(m_zodiacBuyControl.CheckCanBuyZodiac(num))
                {
                    m_buyButton.SetActive(true);
                    // Full opacity when the zodiac can be bought; otherwise the button is hidden
                    // and the dialog image is dimmed to 0.3.
                    m_buyButtonControl.SetAlpha(1);
                }
                else
                {
                    m_buyButton.SetActive(false);
                    m_buyButtonControl.SetAlpha(0.3f);
                }
            }

            // Runs on both paths, so taps on zodiac images stop until OnClickBack turns this back
            // on.
            RayCasterForZodiacImages.throwRayCast = false;
        }
    }
}
