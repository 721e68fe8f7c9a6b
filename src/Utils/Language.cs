/*
 * Fixed list of the languages a user can select, each with a culture code and a German display
 * name. The Ids skip 2, so find entries by Id, not by position.
 */
using System.Collections.Generic;

namespace ObneVia.Utils;

public class Language
{
    public static List<Language> Languages = new()
    {
        new() { Id = 1, Code = "de-AT", Name = "Deutsch" },
        new() { Id = 3, Code = "en-GB", Name = "Englisch (UK)" },
        new() { Id = 4, Code = "it-IT", Name = "Italienisch" },
        new() { Id = 5, Code = "fr-Fr", Name = "Französisch" }
    };

    public int Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
}
