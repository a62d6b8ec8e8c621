/*
 * Holds one tutorial step as read from JSON through Newtonsoft.Json: when it applies, what it
 * highlights, the popup text and button, an optional animation and arrow, when it is dismissed or
 * completed, which UI to hide and whether the game pauses.
 */
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

namespace BrataRen.ALDATIA 
{
    public class TutorialData 
    {
        public string       id;
        public string       type;
        public int          step;
        public string[]     conditions;
        
        public bool         showHighlight;
        public Rect[]       highlightRects;
        public bool         isAlignedToRight;
        public bool         isAlignedToLeft;
        
        public string       text;
        public string       buttonText;
        public Rect         buttonRect;
        public Vector2      popupPosition;
        
        public string       animation;
        public bool         showAnimation;
        public Vector2      animationPosition;

        public bool         hasArrow;
        public float        arrowRotation;
        public Vector2      arrowPosition;

        public string       dismissWhen;
        public string       completeWhen;
        public bool         isCompleted;

        public string[]     hideUI;

        public bool         pauseGame;

        /// <summary>
        /// Runtime-only enumerator, kept out of serialization.
        /// </summary>
        [JsonIgnore]
        public IEnumerator  loop;
    }
}
