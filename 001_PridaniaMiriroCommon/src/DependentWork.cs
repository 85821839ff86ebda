/// <summary>
/// Typed enumeration contracts: a sequence hands out a cursor that advances with MoveNext, reads
/// Current through a method, can Reset and must be disposed; typed versions hide the
/// object-returning members.
/// </summary>
internal interface IItemSequence<T> : IItemSequence
{
    new IItemCursor<T> GetEnumerator();
}

internal interface IItemSequence {
    IItemCursor GetEnumerator();
}

internal interface IItemCursor<T> : IItemCursor, IReleasable
{
    [System.Runtime.CompilerServices.SpecialName]
    new T Current();
}

internal interface IItemCursor
{
    bool MoveNext();

    object Current();

    void Reset();
}

internal interface IReleasable
{
    void Dispose();
}
