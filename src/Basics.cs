/*
 * Moves two cubes back and forth forever by the same offset, once with DOMove and once with a
 * generic DOTween.To tween.
 */
using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour {
    public Transform cubeA, cubeB;

    void Start() {
        DOTween.Init(recycleAllByDefault: false, useSafeMode: true, logBehaviour: LogBehaviour.ErrorsOnly);

        // SetRelative treats the target as an offset from the start; loops of -1 repeat forever.
        cubeA.DOMove(new Vector3(-2, 2f, 0f), 1f).SetRelative().SetLoops(-1, LoopType.Yoyo);
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2f, 0f), 1f)
                .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
