/*
 * Menu controller. Start stores language 0 if no language key exists. If this object has an Image,
 * Update fades it out and then destroys the object. En and Ru store language 0 or 1 and load the
 * scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    private Image image;
    private void Start()
    {
        if (!PlayerPrefs.HasKey("Language"))
        {
            PlayerPrefs.SetInt("Language", 0);
        }
        TryGetComponent(out image);
    }
    private void Update()
    {
        if (image != null)
        {
            var color = image.color;
            // Alpha drops by 1 per second, so a fully opaque image disappears after about one
            // second.
            color.a -= Time.deltaTime;
            image.color = color;
            if (image.color.a <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }
    public void En()
    {
        PlayerPrefs.SetInt("Language", 0);
        SceneManager.LoadScene(1);
    }
    public void Ru()
    {
        PlayerPrefs.SetInt("Language", 1);
        SceneManager.LoadScene(1);
    }
}
