using System;

namespace Quarevia.SDK.CardReader.Utils
{
    internal interface IObjectList
    {
        int Count { get; }
        Object this[int index] { get; set; }
        void Add(Object value);
        void Clear();
        void Remove(Object value);
    }
}
