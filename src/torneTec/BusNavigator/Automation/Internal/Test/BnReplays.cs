/*
 * Keeps an in-memory list of replays that callers can count, enumerate, index, remove from and
 * clear, and that grows one replay at a time by protocol type. The counted constructor adds that
 * many replays through the same Add path, each for J1939. The parameterless constructor leaves
 * Parent null and IsValid false. Removing a replay clears its validity flag, so anything still
 * holding it can see that it has left the collection.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Util;
using torneTec.ToolAutomation.ControlDeskNG;

namespace torneTec.BusNavigator.Automation.Internal.Test
{


    public class BnReplays : IBnReplays, IIdentity
    {
        private int _count = 0;

        private readonly string _id = Guid.NewGuid().ToString();
        private readonly List<IBnReplay> replays = new List<IBnReplay>();

        public BnReplays()
        {
        }

        public BnReplays(object parent, int count)
        {
            Parent = parent;
            IsValid = true;

            for (int i = 0; i < count; i++)
            {
                // Going through Add names the replays Replay_0, Replay_1 and so on, because each
                // name uses the count taken before the new entry is appended.
                this.Add(ProtocolType.J1939);
            }
        }


        public void InternalRemove(IBnReplay Replay)
        {
            throw new NotImplementedException();
        }

        public int Count
        {
            get { return replays.Count; }
        }

        #region Implementation of IBnCollection

        public System.Collections.IEnumerator GetEnumerator()
        {
            return replays.GetEnumerator();
        }

        #endregion

        #region Implementation of IBnObject

        public object Parent {get; set;}

        #endregion

        #region Implementation of IBnReplays

        public IBnReplay Item(object item)
        {
            return replays[(int)item];
        }

        public void Remove(IBnReplay item)
        {
            replays.Remove(item);
            (item as IIdentity).IsValid = false;
        }

        public void Clear()
        {
            replays.Clear();
        }

        public IBnReplay Add(torneTec.BusNavigator.Automation.ProtocolType protocolType)
        {
            // The name comes from the current count, so after a removal a new name can match one
            // still in the list. For example, with Replay_0 and Replay_1, removing Replay_0 and
            // then adding a replay gives a second Replay_1.
            IBnReplay replay = new BnReplay(Parent, "Replay_" + this.Count, protocolType);
            replays.Add(replay);
            return replay;
        }

        public void Add(IBnReplay Replay)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Implementation of IIdentity

        public string ID
        {
            get { return _id; }
        }
        
        public bool IsValid { get; set; }

        #endregion
    }
}
