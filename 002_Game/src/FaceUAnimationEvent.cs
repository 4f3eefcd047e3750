/*
 * Holds a content RectTransform and snaps it back to the anchored origin when Correct runs.
 */
using UnityEngine;

public class FaceUAnimationEvent : MonoBehaviour
{

    public RectTransform Content;
    void Start()
    {

    }


    void Update()
    {

    }

    public void Correct()
    {
        Content.anchoredPosition = new Vector2(0f, 0f);
    }
}
