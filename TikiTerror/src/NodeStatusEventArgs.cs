/*
 * Event arguments carrying the node an event refers to, set once at construction.
 */
using System;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace TikiTerror
{
    public class NodeStatusEventArgs : EventArgs
    {
        public Node Node { get; private set; }

        public NodeStatusEventArgs(Node node)
        {
            Node = node;
        }
    }
}
