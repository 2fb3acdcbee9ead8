// Starts the app with a blank scene, then reads one gesture a line and prints what a person would
// see and hear, with the engine time.
using System;
using UnityEngine;

var host = new Host();
Engine.Log.ForEach(Console.WriteLine);
Engine.Reported += Console.WriteLine;
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    var said = host.Gesture(line);
    if (said != null)
    {
        Console.WriteLine(said);
    }
}
