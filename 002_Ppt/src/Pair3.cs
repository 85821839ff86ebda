/*
 * An immutable pair of two typed values with value equality. Equals compares both items with the
 * default equality comparers, GetHashCode mixes both item hashes, and ToString renders the pair as
 * "(first, second)".
 */
using System;
using System.Collections.Generic;

sealed class Pair3<T0, T1>
{

    public Pair3(T0 item0, T1 item1)
    {
        _item0 = item0;
        _item1 = item1;
    }

    private readonly T0 _item0;
    public T0 First()
    {
        return _item0;
    }

    private readonly T1 _item1;
    public T1 Second()
    {
        return _item1;
    }

    public override bool Equals(object obj)
    {
        var tuple = obj as Pair3<T0, T1>;
        // The == here compares references, since no operator is declared, so a pair equals itself
        // at once and null or another type gives false.
        return this == tuple ||
               tuple != null &&
               EqualityComparer<T0>.Default.Equals(_item0, tuple._item0) &&
               EqualityComparer<T1>.Default.Equals(_item1, tuple._item1);
    }

    public override int GetHashCode()
    {
        // Equal pairs get equal hashes because both items feed the hash through the same comparers
        // that Equals uses.
        var hashCode = 1807519771 + EqualityComparer<T0>.Default.GetHashCode(_item0);
        hashCode = hashCode * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(_item1);
        return hashCode;
    }

    public override string ToString()
    {
        // A null item prints as an empty string, so a pair of null and 3 gives "(, 3)".
        return string.Format("({0}, {1})", _item0 == null ? null : _item0.ToString(), _item1 == null ? null : _item1.ToString());
    }

}
