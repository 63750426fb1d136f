/*
 * Loads a sprite from a URL into the sibling Image. Downloads are shared across all instances
 * through a static cache keyed by URL. Setting url on an active object cancels any running load
 * and starts a coroutine. The coroutine either reuses the cached sprite or downloads the texture,
 * turns it into a sprite and caches it. A failed download caches defaultSprite for that URL
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityDLL.GameLogic.Common;

namespace GameLogic.BYComponent
{
    [RequireComponent(typeof(Image))]
    public class NetImage : MonoBehaviour
    {
        public string _url;
        public Sprite defaultSprite;

        public string url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;

                // On an inactive object only the URL is stored and no load starts, because
                // coroutines cannot be started there.
                if (!gameObject.activeInHierarchy)
                {
                    return;
                }

                // Stopping the earlier coroutines keeps an older, slower download from overwriting
                // the sprite for the newer URL.
                StopAllCoroutines();
                StartCoroutine(LoadImage(_url));
            }
        }

        public Sprite sprite
        {
            get
            {
                return Image.sprite;
            }
            set
            {
                Image.sprite = value;
            }
        }

        private Image image;

        public Image Image
        {
            get
            {
                if (image == null)
                    image = GetComponent<Image>();
                return image;
            }
            set
            {
                image = value;
            }
        }

        public static  Dictionary<string, Sprite> buffer = new Dictionary<string, Sprite>();

        private IEnumerator LoadImage(string _url)
        {
            if (buffer.ContainsKey(_url))
            {
                Image.sprite = buffer[_url];
            }
            else
            {
                WWW www = new WWW(_url);
                yield return  www;
                if (www.error != null)
                {
                    Debug.Log("NetImage Download Image Failed! url:" + _url);
                    Image.sprite = defaultSprite;
                    if (!buffer.ContainsKey(_url))
                    {
                        buffer.Add(_url, defaultSprite);
                    }
                }
                else
                {
                    // The cache is checked again after the yield because another instance may have
                    // cached the same URL during the download. The first entry cached wins.
                    if (!buffer.ContainsKey(_url))
                    {
                        Texture2D texture = www.texture;
                        texture.filterMode = FilterMode.Bilinear;
                        buffer.Add(_url, ByUtil.Texture2DToSprite(texture));
                    }
                    Image.sprite = buffer[_url];
                }
                www.Dispose();
            }
        }
    }
}
