/*
 * Picks a display name at random from a fixed list. Nothing keeps two callers from getting the
 * same name.
 */
using System;

namespace Assets.Scripts.Network.Client
{
    public static class NameGenerator
    {
        /// <summary>
        /// 82 entries. "Champ" appears twice, so it is drawn twice as often as any other name.
        /// </summary>
        private static string[] Names = new string[]
        {
            "Romeo",
            "Captain",
            "Champ",
            "Casanova",
            "Pope",
            "Hunk",
            "Vegas",
            "Mac",
            "Boss",
            "Ace",
            "Hot Chocolate",
            "Simba",
            "Cowboy",
            "Cosmo",
            "Prince",
            "Tarzan",
            "Dex",
            "Hawk",
            "T-Bone",
            "Woody",
            "Biggie",
            "Slick",
            "Lion",
            "Colt 45",
            "Money",
            "Juice",
            "Moose",
            "Peanut",
            "Hunter",
            "Tank",
            "Diesel",
            "Jax",
            "Oreo",
            "Bubba",
            "Champ",
            "Thor",
            "Point Dexter",
            "Big Bear",
            "Gizmo",
            "Webster",
            "Cadillac",
            "Gums",
            "Chuck",
            "Maverick",
            "Goose",
            "Chief",
            "Dug",
            "Abby",
            "Evie",
            "Liona",
            "Cleo",
            "Emme",
            "Addie",
            "Florrie",
            "Gracie",
            "Star",
            "Izzy",
            "Daisy",
            "Jaz",
            "Tessie",
            "Ginny",
            "Ellie",
            "Jules",
            "Juju",
            "Tweety",
            "Kiki",
            "Vinnie",
            "Snuffly",
            "Lulu",
            "Tillie",
            "Rosie",
            "Laylay",
            "Nellie",
            "Lolo",
            "Bumblebee",
            "Paws",
            "Tiny Toes",
            "Bubbles",
            "Sunny",
            "Pearl",
            "Benz",
            "Babs"
        };

        public static string GenerateName()
        {
            // A new Random instance is created on each call.
            var rand = new Random();
            // Next with an exclusive upper bound yields 0 to 81 here, so every entry can be
            // chosen.
            return Names[rand.Next(Names.Length)];
        }
    }
}
