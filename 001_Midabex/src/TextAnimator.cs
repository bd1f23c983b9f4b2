/*
 * Animates a Text by appending one character of TextToAdd per interval, then restoring the text
 * captured in Start and starting over; OnEnable restores that text and restarts the count and
 * the timer.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextAnimator : MonoBehaviour
{
    [Tooltip("Texto que se añade durante la animación")]
    public string TextToAdd;
    [Tooltip("Tiempo entre dos caracteres")]
    public float TimeBetweenChars;

    private int _nextChar;
    private float _remainingTime;
    private Text _text;
    private string _startingText;

    void Awake()
    {
        _text = GetComponent<Text>();
    }

    void Start()
    {
        _startingText = _text.text;
    }

	void OnEnable ()
    {
        if (_startingText != null) _text.text = _startingText;
        _nextChar = 0;
        _remainingTime = TimeBetweenChars;
    }
	
	void Update ()
    {
        _remainingTime -= Time.deltaTime;
        if (_remainingTime > 0)
        {
            return;
        }
        _remainingTime = TimeBetweenChars;

        // After the last character is appended, the next tick restores the start text: "..." at
        // 0.5 s adds dots at 0.5, 1.0 and 1.5 s, then resets at 2.0 s.
        if (_nextChar >= TextToAdd.Length)
        {
            _nextChar = 0;
            _text.text = _startingText; 
        }
        else
        {
            _text.text += TextToAdd[_nextChar];
            _nextChar++;
        }
    }
}
