/*
 * Keeps a process-wide map from id to Context, reached through Inst, which is created on first
 * use. Init, or any indexer miss, scans the loaded scene for Context components and registers each
 * one under its ContextName. When an id is already taken, the first registration is kept. The
 * indexer rescans once and returns null if the id is still unknown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.DataBinding.Core
{
    public class ContextManager
    {
        static ContextManager contextManager;
        Dictionary<string, Context> registeredContexts = new Dictionary<string, Context>();

        public void Init()
        {
            RegisterAllContexts();
        }

        public bool RegisterContext(string id, Context context)
        {
            if (registeredContexts.ContainsKey(id))
            {
                Debug.LogWarning(string.Format("Warning: Context with id: {0} has already been registered.", id));
                return false;
            }
            registeredContexts.Add(id, context);
            return true;
        }

        void RegisterAllContexts()
        {
            var contextList = GameObject.FindObjectsOfType<Context>();
            foreach (var context in contextList)
            {
                Debug.Log(string.Format("Found and registered context with name: {0} in ContextManager", context.ContextName));
                // A rescan re-adds contexts that are already held. RegisterContext then warns
                // about the duplicate and keeps the first entry, even though the line above has
                // already logged it as registered.
                RegisterContext(context.ContextName, context);
            }
        }

        public bool DeregisterContext(string id)
        {
            if (!registeredContexts.ContainsKey(id))
            {
                Debug.LogWarning(string.Format("Warning: Context with id: {0} has not been registered.", id));
                return false;
            }
            registeredContexts.Remove(id);
            return true;
        }

        public Context this[string id]
        {
            get {
                if (!registeredContexts.ContainsKey(id))
                {
                    RegisterAllContexts();
                    if (!registeredContexts.ContainsKey(id)) return null;
                }
                return registeredContexts[id];
            }
        }

        public static ContextManager Inst
        {
            get
            {
                // Creating the instance does not scan the scene. Contexts appear only after Init,
                // RegisterContext or an indexer miss.
                if (contextManager == null) contextManager = new ContextManager();
                return contextManager;
            }
        }
    }
}
