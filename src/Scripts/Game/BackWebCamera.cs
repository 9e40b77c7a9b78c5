using UnityEngine;
using System.Collections.Generic;

public class BackWebCamera : MonoBehaviour
{
    public List<MeshRenderer> rendersFacePhoto;//список объектов показывающих фото лиц игроков

    private WebCamTexture webCamTexture;//изображение вебкамеры

    //включает вебкамеру и показывает её изображение на фоне
    public void ActiveAr()
    {
        if (webCamTexture == null)
        {
            webCamTexture = new WebCamTexture();
        }

        webCamTexture.Play();
        GetComponent<Renderer>().material.mainTexture = webCamTexture;
    }

    //делает фото лиц с вебкамеры и выключает её
    public void MakePhoto()
    {
        if (webCamTexture == null || !webCamTexture.isPlaying)
        {
            return;
        }

        Texture2D photo = new Texture2D(webCamTexture.width, webCamTexture.height);
        photo.name = "Photo";
        photo.SetPixels(webCamTexture.GetPixels());
        photo.Apply();

        foreach (var item in rendersFacePhoto)
        {
            item.material.mainTexture = photo;
        }

        webCamTexture.Stop();
    }
}
