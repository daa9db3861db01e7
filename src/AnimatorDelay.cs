/*
 * Detaches the Animator's controller at Start and restores it after a 0.2-second coroutine wait,
 * so animation begins slightly late.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimatorDelay : MonoBehaviour
{
    private RuntimeAnimatorController _animatorController;

    private void Start()
    {
        _animatorController = GetComponent<Animator>().runtimeAnimatorController;
        // With no controller the Animator plays nothing until the coroutine puts the saved one
        // back.
        GetComponent<Animator>().runtimeAnimatorController = null;

        StartCoroutine(_reloadStoryObjects());
    }

    private IEnumerator _reloadStoryObjects()
    {
        yield return new WaitForSeconds(0.2f);

        GetComponent<Animator>().runtimeAnimatorController = _animatorController;
    }
}
