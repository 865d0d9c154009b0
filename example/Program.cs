using System;

// Reads lines of input ("FRAMES word…") and prints the arena's status after each.
var arena = new Arena();
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
    string status = arena.Play(line);
    // Skipped lines print nothing here; Play reports them on standard error.
    if (status != null)
    {
        Console.WriteLine(status);
    }
}
