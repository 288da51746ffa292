using System;
using UnityEngine;

namespace LorsaDex
{
    /**
     * abstract script that send onDown and onUp events
     */
    public abstract class AScreenInteractiveArea : MonoBehaviour
    {
        /**
         * click or touch down send int = fingerid pos = location
         * */
        public Action<int, Vector2> onDown;
        /**
         * click or touch up send int = fingerid
         * */
        public Action<int> onUp;
    }
}
