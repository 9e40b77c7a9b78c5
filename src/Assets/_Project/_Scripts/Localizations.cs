/*
 * Sets the sibling Text once at Start: _rus when the device language is Russian, _eng for every
 * other language.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localizations : MonoBehaviour
{
    public string _rus;
    public string _eng;

    private SystemLanguage _sl;
    private Text _text;

    void Start()
    {
        _text = GetComponent<Text>();
        _sl = Application.systemLanguage;

        if (_sl == SystemLanguage.Russian)
        {
            _text.text = _rus;
        }
        else
        {
            _text.text = _eng;
        }
    }
}
