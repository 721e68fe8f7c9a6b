/*
 * Builds a list of six business categories on first use, caches it, and assigns each numeric
 * business type id to one of those categories. BusinessCategorys creates the list on the first
 * read and returns the same list instance on every later read. BusinessCategoryForBusinessType
 * sorts type ids into groups in a switch, picks a category Id for the group, and looks that Id up
 * in the cached list. The returned objects are therefore the shared list entries, not copies, and
 * any id the switch does not list raises an ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObneVia.Models;

namespace ObneVia.Utils;

public static class BusinessCategoryHelper
{
    /// <summary>
    /// Cache for the category list: null until BusinessCategorys is first read, after which it is
    /// never cleared in this class.
    /// </summary>
    private static List<BusinessCategory>? _businessCategories;
    /// <summary>
    /// Callers get the same mutable List instance, so adding or removing entries changes what every
    /// later category lookup can find.
    /// </summary>
    public static List<BusinessCategory> BusinessCategorys
    {
        get
        {
            
            // Works on a local reference and assigns the field only after all six entries are
            // added, so the field never points at a partly filled list.
            var businessCategories = _businessCategories;
            if (businessCategories == null)
            {
                businessCategories = new List<BusinessCategory>();

                // Ids 1 to 6 are the values BusinessCategoryForBusinessType searches for; changing
                // an Id here without changing the switch makes that lookup return null.
                businessCategories.Add(new BusinessCategory()
                {
                    Id = 1,
                    Icon = "pack://application:,,,/ObneVia;component/UI/Icons/category_product_green_25.png",
                    Name = "Produkte"
                });

                businessCategories.Add(new BusinessCategory()
                {
                    Id = 2,
                    Icon = "pack://application:,,,/ObneVia;component/UI/Icons/category_planing_green_25.png",
                    Name = "Planung"
                });

                businessCategories.Add(new BusinessCategory()
                {
                    Id = 3,
                    Icon = "pack://application:,,,/ObneVia;component/UI/Icons/category_control_green_25.png",
                    Name = "Kontrolle"
                });

                businessCategories.Add(new BusinessCategory()
                {
                    Id = 4,
                    Icon = "pack://application:,,,/ObneVia;component/UI/Icons/category_stock_green_25.png",
                    Name = "Lager"
                });

                businessCategories.Add(new BusinessCategory()
                {
                    Id = 5,
                    Icon = "pack://application:,,,/ObneVia;component/UI/Icons/category_admin_green_25.png",
                    Name = "Verwaltung"
                });
                businessCategories.Add(new BusinessCategory()
                {
                    Id = 6,
                    Icon = "pack://application:,,,/ObneVia;component/UI/Icons/category_admin_green_25.png",
                    Name = "Controlling"
                });
                _businessCategories = businessCategories;
            }
            return businessCategories;
        }
    }

    /// <summary>
    /// Picks one of the category Ids 1 to 6 for the given type id and returns the matching cached
    /// entry. For example, 62 falls into the group that returns Id 3, which is the entry named
    /// Kontrolle.
    /// </summary>
    public static BusinessCategory BusinessCategoryForBusinessType(int businessTypeId)
    {
        switch (businessTypeId)
        {
            case 20: //Verkaufsliste
            case 21: //Auftragsliste
            case 22: //Veranstaltung
            case 28: //Wochenmenuplan
            case 29: //Wochenmenuplan-Vorlage
            case 57: //Auftrag
            case 58: //Vorbestellung
            case 59: //Produktion
            case 210: //Musterbestellung
            case 343://wochenproduktion
            case 361://dienstplan
            case 418: //Durchführung Speisenausgabe
                // FirstOrDefault returns the shared list entry, or null if the list no longer
                // holds an entry with this Id.
                return BusinessCategorys.FirstOrDefault(b => b.Id == 2);
            case 53: //Betriebsergebnis
            case 61: //Ausgangslieferschein
            case 62: //Ausgangsrechnung
            case 63: //Auftragsstatistik
            case 67: //Belastungsanzeige
            case 68: //Zuschussrechnung
            case 109: //Inventurabschluss
            case 327: //Produktionsabgleich
            case 331: //Kundenauswertung
            case 332: //Umsatzvergleich
            case 344: //Bestellauswertung 
            case 352: //Bonifikationsauswertung
            case 55: //Verkaufsberichte
            case 56:  //Eingangsrechnung
            case 358: //Verpflegungsstandsübersicht
                return BusinessCategorys.FirstOrDefault(b => b.Id == 3);
            case 10: //Grundprodukt
            case 11: //Verbrauchsstoffe
            case 12: //Speisen
            case 13: //Getränke
            case 15: //Non-Food
            case 110: //Lieferprodukt
            case 111: //Handelsware
            case 117: //Inventar
            // These four ids have no comment but belong to the same group as the product types
            // above, so they map to Id 1, Produkte.
            case 1100:
            case 1300:
            case 1400:
            case 2300:
                
                return BusinessCategorys.FirstOrDefault(b => b.Id == 1);
            case 71:  //Lieferschein
            case 75: //Wareneingang
            case 102: //Lagerbewegungen
            case 104: //Inventur
            case 405: //Warenausgabe
                return BusinessCategorys.FirstOrDefault(b => b.Id == 4);
            
            case 6:  //Bearbeiter
            case 304: //Bestellstatistik
            case 305: //Umsatzstatistik
            case 312: //Etikettenstatistik
            case 321: //Preisentwicklungsauswertung
            case 322: //Preisindexauswertung
            case 325: //Preishistorie
            case 326: //Lieferantenverfehlung 
            case 333: //Inventurabschlüsse 20.02.19
            case 318: //Lieferscheinreport 04.03.19
            case 336: //S&F Preiskontrolle 16.04.20
            case 337: //S&F Preisentwicklung 16.04.20
            case 341: //Nutzungsgrad 25.04.20
            case 334: //Produktionsabgleich 05.07.20
            case 324: //Lagerbewertung 21.05.20
                
            // The empty line above does not end the case group: 351, 353, 107 and 356 fall through
            // together with the cases before them to the Controlling return below.
            case 351: // Preisentwicklung Top 300 28.02.19
            case 353: // Preisentwicklung Top 300 Anwender 07.03.19
            case 107: //Einkaufsstatistik
            case 356: //Warenfluss
                
                return BusinessCategorys.FirstOrDefault(b => b.Id == 6);
            case 1: //Kunde
            case 8: //Lieferant
            case 33: //Kundenkontakt
            case 280: //Personal
            case 329: //Lieferantenartikel
            case 413: //HACCP-Kontrollplan
            case 414: //HACCP-Tätigkeitsplan
                return BusinessCategorys.FirstOrDefault(b => b.Id == 5);

            // Ids not listed above throw an ArgumentException with no message or parameter name,
            // so callers such as BusinessTypeCreator must pass only ids handled here.
            default:
                throw new ArgumentException();
        }
    }
}
