/*
 * Maps business object kinds to fixed integer codes, each carrying BusinessType attributes with a
 * text per Culture. Values are assigned explicitly and are neither contiguous nor in source order,
 * so a member's position says nothing about its number. Casting a stored integer back yields a
 * named member only for listed codes, and default(BusinessTypeEnum) is 0, which matches no member.
 */
namespace ObneVia.Utils
{
	public enum BusinessTypeEnum
	{
		/// <summary>
		/// Every member lists a German text, and the third argument is true throughout.
		/// </summary>
		[BusinessType("Kunde", Culture.de, true)]
		Customer = 1,

		/// <summary>
		/// User is the only member with a second, English attribute, which requires BusinessType to
		/// allow multiple uses on one member; only User carries a Culture.en entry.
		/// </summary>
		[BusinessType("Benutzer", Culture.de, true)]
		[BusinessType("User", Culture.en, true)]
		User = 6,

		[BusinessType("Lieferant", Culture.de, true)]
		Vendor = 8,

		[BusinessType("Basisartikel", Culture.de, true)]
		BasicProduct = 10,

		[BusinessType("Abgang", Culture.de, true)]
		Consumables = 11,

		[BusinessType("Verkaufsliste", Culture.de, true)]
		SalesList = 20,

		[BusinessType("Bestellung", Culture.de, true)]
		Order = 21,

		/// <summary>
		/// OrderTemplate is 210, not the next number after Order's 21, and it sits among the low
		/// codes only in source order; comparisons and sorting use 210.
		/// </summary>
		[BusinessType("Bestellung Vorlage", Culture.de, true)]
		OrderTemplate = 210,

		[BusinessType("Veranstaltung", Culture.de, true)]
		Event = 22,

		[BusinessType("Speiseplan", Culture.de, true)]
		MenuPlan = 23,

		[BusinessType("Produktions-/Cateringplan", Culture.de, true)]
		CateringPlan = 28,

		[BusinessType("Produktions-/Cateringplanvorlage", Culture.de, true)]
		CateringPlanTemplate = 29,

		[BusinessType("Standort", Culture.de, true)]
		Contact = 33,

		[BusinessType("Unternehmensergebnis", Culture.de, true)]
		CompanyEarnings = 53,

		[BusinessType("Umsatzliste", Culture.de, true)]
		SalesReport = 55,

		[BusinessType("Rechnungsumsatzliste", Culture.de, true)]
		Invoice = 56,

		[BusinessType("Vertrag", Culture.de, true)]
		Contract = 57,

		[BusinessType("Cateringplan Bestellung", Culture.de, true)]
		CateringPlanOrder = 58,

		[BusinessType("Produktionsliste", Culture.de, true)]
		Production = 59,

		[BusinessType("Ausgangslieferschein", Culture.de, true)]
		OutgoingDeliveryNote = 61,

		[BusinessType("Ausgangsrechnung", Culture.de, true)]
		OutgoingInvoice = 62,

		[BusinessType("Umlageliste", Culture.de, true)]
		ChargeReport = 63,

		[BusinessType("Belastung", Culture.de, true)]
		DebitNote = 67,
		
		[BusinessType("Zuschussabrechnung", Culture.de, true)]
		SubsidyBill = 68,

		[BusinessType("Eingangsbeleg Nummer", Culture.de, true)]
		DeliveryNote = 71,

		[BusinessType("Warenstromauswertung", Culture.de, true)]
		FlowOfGoods = 75,

		[BusinessType("Lagerbewegung", Culture.de, true)]
		StockMovement = 102,

		[BusinessType("Inventur", Culture.de, true)]
		Stocktaking = 104,

		[BusinessType("Einkaufsliste", Culture.de, true)]
		PurchaseReport = 107,

		[BusinessType("Inventurabschluss", Culture.de, true)]
		InventoryClosing = 109,

		[BusinessType("Warenbestand", Culture.de, true)]
		Inventory = 117,

		[BusinessType("Kontakte", Culture.de, true)]
		Employee = 280,

		[BusinessType("Auftragsliste", Culture.de, true)]
		OrderReport = 304,

		[BusinessType("Umsatznachweis", Culture.de, true)]
		TurnoverReport = 305,

		[BusinessType("Warenetikett", Culture.de, true)]
		LabelReport = 312,

		/// <summary>
		/// PriceTrend is 321 yet is declared before DeliveryNoteReport at 318; Enum.GetValues
		/// returns members sorted by value, so 318 comes before 321 there.
		/// </summary>
		[BusinessType("Preisteuerungsliste", Culture.de, true)]
		PriceTrend = 321,

		[BusinessType("Eingangsbeleg Datumsliste", Culture.de, true)]
		DeliveryNoteReport = 318,

		[BusinessType("Preisindizesliste", Culture.de, true)]
		PriceIndex = 322,

		[BusinessType("Bestandsbewertungsliste", Culture.de, true)]
		InventoryValuation = 324,

		[BusinessType("Einkaufs- bzw. Verkaufspreisverlaufsliste", Culture.de, true)]
		ItemPriceHistory = 325,

		[BusinessType("Lieferantenverfehlungsliste", Culture.de, true)]
		SuppliersMisconduct = 326,

		/// <summary>
		/// ProductionBalance and ProductionBalanceReport (334) share a base German text, told apart
		/// only by the trailing 1.
		/// </summary>
		[BusinessType("Produktionsbilanzliste", Culture.de, true)]
		ProductionBalance = 327,

		[BusinessType("Ausgangsbeleg-Datumslisten", Culture.de, true)]
		OutgoingInvoiceReport = 332,

		/// <summary>
		/// VerndorItems at 329 follows 332 in the source; the compiler accepts any order as long as
		/// each value is given.
		/// </summary>
		[BusinessType("Lieferantenartikel", Culture.de, true)]
		VerndorItems = 329,

		[BusinessType("Debitornummer", Culture.de, true)]
		CustomerReport = 331,

		[BusinessType("Abschlüsse", Culture.de, true)]
		InventoryClosings = 333,

		[BusinessType("Produktionsbilanzliste 1", Culture.de, true)]
		ProductionBalanceReport = 334,

		[BusinessType("Prüflisten Verkaufspreis", Culture.de, true)]
		SufPriceCheck = 336,

		[BusinessType("SuF Preisteuerungsliste", Culture.de, true)]
		SufPriceTrend = 337,

		[BusinessType("Feature-Nutzerliste", Culture.de, true)]
		FeatureUsage = 341,

		[BusinessType("Produktionsliste (Woche)", Culture.de, true)]
		ProductionWeek = 343,

		[BusinessType("Auftragsstatistikliste", Culture.de, true)]
		OrderStatistic = 344,

		/// <summary>
		/// PriceTrend300 and PriceTrend300User (351 and 353) leave 352 to CustomerBonus between
		/// them.
		/// </summary>
		[BusinessType("Preisteuerungsliste 300", Culture.de, true)]
		PriceTrend300 = 351,

		[BusinessType("Kunden Bonus", Culture.de, true)]
		CustomerBonus = 352,

		[BusinessType("Preisteuerungsliste 300 Anwender", Culture.de, true)]
		PriceTrend300User = 353,

		[BusinessType("Gruppenwarenströme", Culture.de, true)]
		GroupFlowOfGoods = 356,

		[BusinessType("Catering- bzw. Belieferungsauswertung", Culture.de, true)]
		CateringNoteReport = 358,

		[BusinessType("Personaldisposition", Culture.de, true)]
		EmployeeRoster = 361,

		[BusinessType("Warenausgangsbeleg", Culture.de, true)]
		IssueOfGoods = 405,

		[BusinessType("HACCP-Plan-Regelpruefung", Culture.de, true)]
		HaccpPlanRuleCheck = 413,

		[BusinessType("HACCP-Plan-Aufgabengruppe", Culture.de, true)]
		HaccpPlanTaskGroup = 414,

		/// <summary>
		/// A member added after this one without a value would get 419; the compiler also allows
		/// duplicate values, which would make two names equal.
		/// </summary>
		[BusinessType("HACCP-Speiseausgabe", Culture.de, true)]
		HaccpMealServe = 418,
	}
}
