/*
 * Keeps an inspector-serialized list of named object references that code reads by index or by
 * name. The typed variants cast with as. Each entry also carries a flag and a parameter string.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

namespace GameLogic.BYComponent
{
    public class ObjectDataSet : MonoBehaviour
    {
        [SerializeField]
        private List<ReferenceEntity> m_references = new List<ReferenceEntity>();

        public List<ReferenceEntity> References { get { return m_references; } }

        public void Add(ReferenceEntity obj)
        {
            References.Add(obj);
        }

        public ReferenceEntity Get(int index)
        {
            // An index at or beyond Count gives null instead of throwing.
            if (References.Count > index)
                return References[index];
            else
                return null;
        }

        public UnityEngine.Object GetObject(int index)
        {
            return Get(index).Reference;
        }

        /// <summary>
        /// Returns null both when the index is past the end and when the reference is not a T.
        /// </summary>
        public T Get<T>(int index) where T : UnityEngine.Object
        {
            ReferenceEntity entity = Get(index);
            return entity != null ? entity.Reference as T : null;
        }

        public UnityEngine.Object Find(string name)
        {
            // The first entry whose Name matches exactly is used, so a later duplicate of a name
            // is never reached.
            var res = m_references.Find((ReferenceEntity obj) =>
            {
                return obj.Name == name;
            });
            return res.Reference;
        }

        public T Find<T>(string name) where T : UnityEngine.Object
        {
            return Find(name) as T;
        }

        public void Remove(int index)
        {
            // An index at or beyond Count is ignored.
            if (References.Count > index)
                References.RemoveAt(index);
        }

        public void Clear()
        {
            References.Clear();
        }

        public ReferenceEntity this[int index]
        {
            get {
                return Get(index);
            }
        }
    }

    [Serializable]
    public class ReferenceEntity
    {
        public string Name;
        public UnityEngine.Object Reference;
        public int Flag;
        public string Param;
    }
}
