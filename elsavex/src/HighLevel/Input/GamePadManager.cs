/*
 * Provides a single shared object, created on first access, that turns game pad data handed to it
 * into button-down and button-up callbacks. The caller supplies each GamePadData sample to
 * ProcessGamePadData, which forwards the ButtonsDown and ButtonsUp masks to the delegate fields
 * when they are non-zero and a handler is assigned.
 */
using System;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core;

namespace elsavex.HighLevel.Input
{
    public class GamePadManager
    {
        //-------------------------------------------------------------------------------
        //Instance
        //-------------------------------------------------------------------------------
        private static GamePadManager sz_instance;

        public static GamePadManager Instance
        {
            get
            {
                if (sz_instance == null)
                {
                    sz_instance = new GamePadManager();
                }
                return sz_instance;
            }
        }

        //-------------------------------------------------------------------------------
        //Delegate
        //-------------------------------------------------------------------------------
        public delegate void ButtonDownDelegate(GamePadButtons button);
        public delegate void ButtonUpDelegate(GamePadButtons button);

        /// <summary>
        /// These are public delegate fields, so assigning with = replaces any handlers already
        /// attached, while += adds to them.
        /// </summary>
        public ButtonDownDelegate OnButtonDown;
        public ButtonUpDelegate OnButtonUp;

        //-------------------------------------------------------------------------------
        //Params
        //-------------------------------------------------------------------------------
        private bool m_enabled;
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }


        //-------------------------------------------------------------------------------
        //Methods
        //-------------------------------------------------------------------------------
        private GamePadManager()
        {
        }

        public void Initialize()
        {
        }

        public void ProcessGamePadData(GamePadData data)
        {
            // ButtonsDown is a flag mask, so buttons pressed in the same sample arrive together:
            // Cross and Circle pressed at once give one call with both bits set, and handlers must
            // test bits with a bitwise and. Down is reported before up for the same sample.
            if (data.ButtonsDown != 0 && OnButtonDown != null)
            {
                OnButtonDown(data.ButtonsDown);
            }
            if (data.ButtonsUp != 0 && OnButtonUp != null)
            {
                OnButtonUp(data.ButtonsUp);
            }
        }
    }
}
