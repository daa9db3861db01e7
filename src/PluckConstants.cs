/*
 * Holds shared constants: the character-selection scene name and two word lists, adjectives and
 * animals, kept as enums.
 */
using UnityEngine;

public class PluckConstants : MonoBehaviour
{
    /// <summary>
    /// Declared static but neither const nor readonly, so any code can reassign the scene name at
    /// runtime.
    /// </summary>
    public static string CHARACTERSELECTIONSCENE = "CustomCharacterSelection";

    /// <summary>
    /// Members take default int values by position, from Amazing = 0 to Grand = 48, so inserting or
    /// reordering entries changes the number of every later member.
    /// </summary>
    public enum adjectives
    {
        Amazing,
        Bright,
        Clever,
        Divine,
        Eager,
        Fancy,
        Genius,
        Happy,
        Heroic,
        Honest,
        Ideal,
        Jovial,
        Kindly,
        Lovely,
        Marvel,
        Noble,
        Pure,
        Quick,
        Radiant,
        Regal,
        Robust,
        Secure,
        Sharp,
        Shrewd,
        Smart,
        Solid,
        Sound,
        Strong,
        Superb,
        Swift,
        Talented,
        Tidy,
        True,
        Unique,
        Valiant,
        Vibrant,
        Vivid,
        Warm,
        Wise,
        Witty,
        Worthy,
        Zealous,
        Agile,
        Brave,
        Calm,
        Chaste,
        Clear,
        Decent,
        Grand
    }

    /// <summary>
    /// Numbered by position in the same way: Panther = 0 through Kiwi = 47, 48 members in all.
    /// </summary>
    public enum animals
    {
        Panther,
        Leopard,
        Falcon,
        Jaguar,
        Giraffe,
        Cheetah,
        Bison,
        Eagle,
        Condor,
        Vulture,
        Ocelot,
        Ibex,
        Python,
        Parrot,
        Lynx,
        Orca,
        Gecko,
        Panda,
        Pigeon,
        Sparrow,
        Salmon,
        Mantis,
        Heron,
        Pelican,
        Shrimp,
        Turtle,
        Marmos,
        Toucan,
        Gannet,
        Kudu,
        Impala,
        Lemur,
        Okapi,
        Manatee,
        Narwhal,
        Canary,
        Serpent,
        Tarpon,
        Quokka,
        Bintur,
        Gibbon,
        Bobcat,
        Peacock,
        Tern,
        Crane,
        Finch,
        Otter,
        Kiwi

    }
}
