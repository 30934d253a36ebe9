// Stand-in for DOTween's DOTweenPath component: a data holder the game reads (no autoplay), written for running the project's code on .NET.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public PathType pathType = PathType.Linear;
        public bool relative;
        public List<Vector3> wps = new List<Vector3>();
    }
}
