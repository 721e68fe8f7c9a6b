/*
 * Creates BusinessType objects from a numeric type id by pairing a German display name from one
 * switch with a category from BusinessCategoryHelper. CreateBusinessType looks up the name first
 * and the category second, so an id must appear in both switches. An id missing from the name
 * switch throws NotImplementedException before the category lookup runs, and one missing only from
 * the category switch throws ArgumentException. The class keeps no state, and each call builds a
 * new BusinessType.
 */
using System;
using ObneVia.Models;

namespace ObneVia.Utils;

public class BusinessTypeCreator
{
    /// <summary>
    /// Names are not unique: 12 and 1100 both give Speise, and 327 and 334 both give
    /// Produktionsabgleich, so tell BusinessType objects apart by Id, not by Name.
    /// </summary>
    private static string GetBusinessTypeNameById(int businessTypeId)
    {
        switch (businessTypeId)
        {
            case 1: return "Kunde";
            case 6: return "Bearbeiter";
            case 8: return "Lieferant";
            case 20: return "Verkaufsliste";
            case 21: return "Bestellung";
            case 210: return "Musterbestellung";
            case 28: return "Wochenmenüplan";
            case 29: return "Wochenmenüplanvorlage";
            case 33: return "Kundenkontakte";
                
            case 57: return "Auftrag";
            case 59: return "Produktion";
            case 61: return "Ausgangslieferschein";
            case 62: return "Ausgangsrechnung";
            case 67: return "Belastungsanzeige";
            case 68: return "Zuschussrechung";
                
            case 10: return "Grundprodukt";
            case 11: return "Verbrauchsstoffe";
            case 58: return "Vorbestellung";
            case 63: return "Auftragsstatistik";
            case 71: return "Lieferschein";
            case 104: return "Inventur";
            case 102: return "Lagerbewegungen";
            case 324: return "Lagerbewertung"; 
            case 107: return "Einkaufsstatistik";
            case 304: return "Bestellstatistik";
            case 305: return "Umsatzstatistik";
            case 312: return "Etikettenstatistik";
            case 321: return "Preisentwicklung";
            case 322: return "Preisindex";
                
            case 53: return "Betriebsergebnis";
            case 325: return "Preishistorie";
            case 326: return "Lieferantenverfehlung"; 
            case 333: return "Inventurabschlüsse"; 
            case 109: return "Inventurabschluss";
            case 331: return "Kundenauswertung";
            case 332: return "Umsatzvergleich";
            case 334: return "Produktionsabgleich";
            case 327: return "Produktionsabgleich";
            case 318: return "Lieferscheinreport";

            case 336: return "S&F Preiskontrolle";
            case 337: return "S&F Preisentwicklung";
            case 341: return "Nutzungsgrad";
            case 329: return "Lieferantenartikel";
            case 344: return "Bestellauswertung";
            case 343: return "Wochenproduktion";
            case 22: return "Veranstaltung";
            case 351: return "Preisentwicklung Top 300";
            case 352: return "Kundenbonifikation";
            case 353: return "Preisentwicklung Top 300 (Anwender)"; 
            case 356: return "Warenfluss";
            case 358: return "Verpflegsstandsübersicht";
            case 75: return "Warenfluss"; 
            case 413: return "HACCP-Kontrollplan";
            case 414: return "HACCP-Tätigkeitsplan"; 
            case 418: return "Durchführung Speisenausgabe"; 
            case 405: return "Warenausgabe"; 
            case 280: return "Personal"; 

            // Pairs of ids share one name by falling through: 13 and 1300 give Getränk, 15 and
            // 2300 give Non-Food, and 110 and 1400 give Lieferprodukt.
            case 12:
            case 1100: return "Speise";
            case 13:
            case 1300: return "Getränk";
            case 15:
            case 2300: return "Non-Food";
            case 110:
            case 1400: return "Lieferprodukt";
            case 111: return "Handelsware";
            case 117: return "Inventar";
            case 361: return "Dienstplan";
            case 56: return "Eingangsrechnung";
            case 55: return "Verkaufsberichte";
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// For example, 12 yields Id 12, Name Speise and the Produkte category (Id 1). The category is
    /// the shared entry from BusinessCategoryHelper's list, so changing it on one BusinessType
    /// changes it for all of them.
    /// </summary>
    public static BusinessType CreateBusinessType(int businessTypeId)
    {
        return new BusinessType()
        {
            Id = businessTypeId,
            Name = GetBusinessTypeNameById(businessTypeId),
            BusinessCategory = BusinessCategoryHelper.BusinessCategoryForBusinessType(businessTypeId)
        };
    }
}
