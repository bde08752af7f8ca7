/*
 * Serializable shapes for physics data, a name and position with flat vertex and index arrays,
 * plus a ping record.
 */
using System;

[Serializable]
public struct IndicesData
{
    public float[] triangle;
}

[Serializable]
public struct PhysicsData
{
    public PhysicsObjData[] data;
}

[Serializable]
public struct PhysicsObjData
{
    public string name;
    public float[] position;
    public float[] vertices;
    public int[] indices;
}

/// <summary>
/// Unlike the other structs here, PingData is not marked Serializable.
/// </summary>
public struct PingData
{
    public float delay;
    public uint counter;
}

[Serializable]
public struct VerticesData
{
    public float[] vertices;
}
