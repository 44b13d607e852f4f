/*
 * Card tile that tells a tap from a drag: once a drag has gone on longer than 0.2 s, it counts as
 * dragging, and only a release without dragging selects the card. Both values reset on every
 * release.
 */
using UnityEngine;
using UnityEngine.UI;

public class eCardsTem : MonoBehaviour
{
    [Tooltip("The image renderer from card!")]
    public Image UIImage;
    public Color CardColor;

    public bool IsHaveMission = false;
    public string DefaultText;
    
    private Animator _animator;
    private bool _isDragging = false;
    private float _timeCount = 0.0f;

    void Start()
    {
        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Sets the sprite and the colour that eCardsManager uses for the caption and input text.
    /// </summary>
    public void ChangeImage(Sprite sprite, Color color)
    {
        UIImage.sprite = sprite;
        CardColor = color;
    }

    public void OnMouseUpAsButton()
    {
        if (!_isDragging)
        {
            _animator.Play("Pressed");
            Singleton<eCardsManager>.Instance.DoSelectCard(this);
        }
        _timeCount = 0.0f;
        _isDragging = false;
    }

    void OnMouseDrag()
    {
        _timeCount += Time.deltaTime;
        if (_timeCount > 0.2f)
        {
            _isDragging = true;
        }
    }
}
