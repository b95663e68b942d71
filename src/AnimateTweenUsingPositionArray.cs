using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Slides a panel between the local positions in positions: MoveToPostion(1) sends it away and
/// MoveToPostion(0) brings it in, for example.
/// </summary>
public class AnimateTweenUsingPositionArray : MonoBehaviour
{
    public Vector3[] positions;
    public float time = 0.5f;
    int moves = 0;

    /// <summary>
    /// A newer call stops an unfinished move, whose onComplete then never runs.
    /// </summary>
    public void MoveToPostion(int index, bool instant, float delay = 0, Action onComplete = null)
    {
        StartCoroutine(move(++moves, index, instant, delay, onComplete));
    }

    IEnumerator move(int id, int index, bool instant, float delay, Action onComplete)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        if (id != moves)
            yield break;
        Vector3 from = transform.localPosition;
        if (!instant)
        {
            for (float t = 0; t < time; t += Time.deltaTime)
            {
                transform.localPosition = Vector3.Lerp(from, positions[index], t / time);
                yield return null;
                if (id != moves)
                    yield break;
            }
        }
        transform.localPosition = positions[index];
        if (onComplete != null)
            onComplete();
    }
}
