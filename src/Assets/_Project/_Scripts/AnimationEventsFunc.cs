/*
 * Lets an Animator event call GameManager.CompleteTurnover.
 */
using UnityEngine;

public class AnimationEventsFunc : MonoBehaviour
{
    public void CompleteTurnover()
    {
        GameManager.singleton.CompleteTurnover();
    }
}
