/*
 * One note's name and time, both kept as strings for serialization.
 */
using System;

[Serializable]
public class NoteData
{
    public string name;
    public string time;
}
