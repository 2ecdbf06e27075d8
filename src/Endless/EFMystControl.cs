/*
 * Caches the seven cloud children of the EF_Myst object and shows at most one of them at a time,
 * starting with cloud1.
 */
using UnityEngine;

namespace Endless
{
    public class EFMystControl : MonoBehaviour
    {
        private GameObject m_EFMyst;
        private GameObject[] m_cloud;

        private const int MYST_CLOUD_COUNT = 7;

        void Awake()
        {
            m_EFMyst = GameObject.Find("EF_Myst");
            m_cloud = new GameObject[MYST_CLOUD_COUNT];
            for (int i = 0; i < MYST_CLOUD_COUNT; i++)
                m_cloud[i] = m_EFMyst.transform.FindChild("cloud" + i).gameObject;
            SetEffect(1);
        }

        public void SetEffect(int id)
        {
            // Only the cloud whose index equals id stays active; an id outside 0 to 6 hides every
            // cloud.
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
