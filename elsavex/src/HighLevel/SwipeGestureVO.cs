/*
 * Holds a detected swipe: the touch lifecycle data it came from and its direction, limited to
 * left-to-right or top-to-bottom.
 */
using System;

namespace elsavex.HighLevel
{
    public class SwipeGestureVO
    {
        //-----------------------------------------------------------------------------------------------
        //Enum
        //-----------------------------------------------------------------------------------------------
        public enum Direction { LEFT_TO_RIGHT, TOP_TO_BOTTOM };

        //-----------------------------------------------------------------------------------------------
        //Params
        //-----------------------------------------------------------------------------------------------
        public TouchLifeCycleVO touchLifeCycleVO;
        /// <summary>
        /// Only the two listed directions can be stored; no reverse directions exist in the enum.
        /// </summary>
        public Direction type;


        //-----------------------------------------------------------------------------------------------
        //Methods Public
        //-----------------------------------------------------------------------------------------------
        public SwipeGestureVO(TouchLifeCycleVO _touchLifeCycleVO, Direction _type)
        {
            // The lifecycle object is stored as passed, so the swipe shares it with the caller.
            touchLifeCycleVO = _touchLifeCycleVO;
            type = _type;
        }
    }
}
