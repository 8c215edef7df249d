/*
 * One photo slot of the album: SetPhotoData shows the named photo from textures.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HOF
{
    public class BookItem : MonoBehaviour
    {
        public Image m_PhotoImg;            // 照片

        public void SetPhotoData(string name)
        {
            m_PhotoImg.SetSprite(name);
        }
    }
}
