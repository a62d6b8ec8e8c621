using UnityEngine;
using UnityEngine.UI;

public class AnimatedText : MonoBehaviour
{
    [SerializeField] private Text animatedText;
    [SerializeField] private float animDuration = 1f;
    private int targetValue;
    [SerializeField] private bool IsFromZero;


    /// <summary>
    /// With IsFromZero the count starts at "0"; otherwise it starts from the number now shown,
    /// which must parse as an int. A count still running is stopped where it is.
    /// </summary>
    public void SetInt(int value)
    {
        LeanTween.cancel(this.gameObject);
        if(IsFromZero)
        {
            animatedText.text = "0";
        }
        targetValue = value;
        LeanTween.value(this.gameObject, int.Parse(animatedText.text), value, animDuration)
            .setEase(LeanTweenType.easeInOutQuad)
            .setOnUpdate((float val) =>
            {


                // Text is written only while it still moves toward the target.
                if (value >= int.Parse(animatedText.text) && targetValue > int.Parse(animatedText.text))
                {
                    animatedText.text = ((int)val).ToString();
                }
                else if (value <= int.Parse(animatedText.text) && targetValue < int.Parse(animatedText.text))
                {
                    animatedText.text = ((int)val).ToString();
                }
            });
    }

    /// <summary>
    /// Stops the tween and shows the target at once, e.g. 37 mid-count to 120 becomes 120.
    /// </summary>
    public void Cancel()
    {
        LeanTween.cancel(this.gameObject);
        animatedText.text = targetValue.ToString();
       
    }
}
