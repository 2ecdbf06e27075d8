/*
 * Looks up the scene object EF_Myst, collects its children cloud0 through cloud6, and keeps at
 * most one of them active, starting with cloud1.
 */
using UnityEngine;

namespace Multiplayer
{
    public class EFMystControl : MonoBehaviour
    {
        private GameObject m_EFMyst;
        static private int MYST_CLOUD_COUNT = 7;
        private GameObject[] m_cloud;

        void Awake()
        {
            m_EFMyst = GameObject.Find("EF_Myst");
            m_cloud = new GameObject[MYST_CLOUD_COUNT];
            for (int i = 0; i < MYST_CLOUD_COUNT; i++)
            {
                m_cloud[i] = m_EFMyst.transform.FindChild("cloud" + i).gameObject;

            }


            SetEffect(1);

        }
        public void SetEffect(int id)
        {
            // Any id outside 0 to 6 deactivates every cloud.
            for (int i = 0; i < MYST_CLOUD_COUNT; i++)
            {
                if (i == id)
                    m_cloud[i].SetActive(true);
                else
                    m_cloud[i].SetActive(false);

            }
        }

    }
}
