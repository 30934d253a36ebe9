/*
 * Holds the shared wheel settings (sounds, speed, spin cost, sprites, prize table and language
 * tables) as a scene-wide instance that other scripts reach through Instance. On Start it writes
 * the label texts, either from the selected language or from built-in English defaults.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObraNor
{
    public class Configs : MonoBehaviour
    {
        public AudioClip[] sfx;
        [Range(1,5)]
        public int speedMultiplier;

        [Range(2f,10f)]
        public int duration;
        public Sprite[] chunkSp, dotSp;
        public AnimationCurve animationCurve;
        static Configs _instance;
        public static int freeSpinTime = 10;
        public int spinTurnCost;
        public int langId;
        public Lang[] langs;
        public RewardItem[] prizes = new RewardItem[8];
        public Text[] langLabels;
        public TextMesh[] txtMeshLabels;
        /// <summary>
        /// The first four strings go to langLabels in order, and the last two go to the two text
        /// meshes, so a language's stringList is read in this same order.
        /// </summary>
        string[] defLangStrs = { "START","NEXT FREE SPIN IN","CONGRATULATIONS YOU WIN!","CLAIM","FREE SPIN","SPIN FOR"};
        public static Configs Instance
        {
            get
            {
                // The instance is looked up on first access and then cached. If no Configs exists
                // in the scene, this returns null and searches again on the next access.
                if(!_instance)
                {
                    _instance = FindObjectOfType<Configs>();
                } 

                return _instance;
            }
        }
        //SelectedReward
        public int SelectedReward { get; internal set; }

        /// <summary>
        /// The n0 format adds group separators and no decimals, so 1234567 becomes "1,234,567"
        /// under a culture that groups with commas.
        /// </summary>
        public static string GetValueFormated(int val)
        {
            return string.Format("{0:n0}", val);
        }
        void Start()
        {
            // An out-of-range langId, including a negative one, falls back to the defaults rather
            // than indexing langs.
            if (langId < 0 || langId >= langs.Length)
            {
                for (int i = 0; i < defLangStrs.Length -2; i++)
                {
                    langLabels[i].text = defLangStrs[i];
                }
                txtMeshLabels[0].text = defLangStrs[defLangStrs.Length - 2];
                txtMeshLabels[1].text = defLangStrs[defLangStrs.Length - 1];
            }
            else
            {
                // The loop runs to the language list's own length minus two, but the mesh labels
                // always read positions 4 and 5, so each stringList needs at least six entries.
                for (int i = 0; i < langs[langId].stringList.Length - 2; i++)
                {
                    langLabels[i].text = langs[langId].stringList[i];
                }
                txtMeshLabels[0].text = langs[langId].stringList[defLangStrs.Length - 2];
                txtMeshLabels[1].text = langs[langId].stringList[defLangStrs.Length - 1];
            }
        }
    }
}
