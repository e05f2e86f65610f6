// Part of the PEXShared stand-in: the US states, the Canadian provinces and the countries a
// location can be in. The list order is the index that FindState and FindCountry give.
using System.Collections.Generic;

namespace PEXShared.Miscellaneous
{
	public static partial class Utility
	{
		public static readonly List<StateIdentifier> States = new List<StateIdentifier> {
			new StateIdentifier("Alabama", "AL", "US"), new StateIdentifier("Alaska", "AK", "US"),
			new StateIdentifier("Arizona", "AZ", "US"), new StateIdentifier("Arkansas", "AR", "US"),
			new StateIdentifier("California", "CA", "US"), new StateIdentifier("Colorado", "CO", "US"),
			new StateIdentifier("Connecticut", "CT", "US"), new StateIdentifier("Delaware", "DE", "US"),
			new StateIdentifier("District of Columbia", "DC", "US"), new StateIdentifier("Florida", "FL", "US"),
			new StateIdentifier("Georgia", "GA", "US"), new StateIdentifier("Hawaii", "HI", "US"),
			new StateIdentifier("Idaho", "ID", "US"), new StateIdentifier("Illinois", "IL", "US"),
			new StateIdentifier("Indiana", "IN", "US"), new StateIdentifier("Iowa", "IA", "US"),
			new StateIdentifier("Kansas", "KS", "US"), new StateIdentifier("Kentucky", "KY", "US"),
			new StateIdentifier("Louisiana", "LA", "US"), new StateIdentifier("Maine", "ME", "US"),
			new StateIdentifier("Maryland", "MD", "US"), new StateIdentifier("Massachusetts", "MA", "US"),
			new StateIdentifier("Michigan", "MI", "US"), new StateIdentifier("Minnesota", "MN", "US"),
			new StateIdentifier("Mississippi", "MS", "US"), new StateIdentifier("Missouri", "MO", "US"),
			new StateIdentifier("Montana", "MT", "US"), new StateIdentifier("Nebraska", "NE", "US"),
			new StateIdentifier("Nevada", "NV", "US"), new StateIdentifier("New Hampshire", "NH", "US"),
			new StateIdentifier("New Jersey", "NJ", "US"), new StateIdentifier("New Mexico", "NM", "US"),
			new StateIdentifier("New York", "NY", "US"), new StateIdentifier("North Carolina", "NC", "US"),
			new StateIdentifier("North Dakota", "ND", "US"), new StateIdentifier("Ohio", "OH", "US"),
			new StateIdentifier("Oklahoma", "OK", "US"), new StateIdentifier("Oregon", "OR", "US"),
			new StateIdentifier("Pennsylvania", "PA", "US"), new StateIdentifier("Rhode Island", "RI", "US"),
			new StateIdentifier("South Carolina", "SC", "US"), new StateIdentifier("South Dakota", "SD", "US"),
			new StateIdentifier("Tennessee", "TN", "US"), new StateIdentifier("Texas", "TX", "US"),
			new StateIdentifier("Utah", "UT", "US"), new StateIdentifier("Vermont", "VT", "US"),
			new StateIdentifier("Virginia", "VA", "US"), new StateIdentifier("Washington", "WA", "US"),
			new StateIdentifier("West Virginia", "WV", "US"), new StateIdentifier("Wisconsin", "WI", "US"),
			new StateIdentifier("Wyoming", "WY", "US"), new StateIdentifier("Alberta", "AB", "CA"),
			new StateIdentifier("British Columbia", "BC", "CA"), new StateIdentifier("Manitoba", "MB", "CA"),
			new StateIdentifier("New Brunswick", "NB", "CA"), new StateIdentifier("Newfoundland and Labrador", "NL", "CA"),
			new StateIdentifier("Northwest Territories", "NT", "CA"), new StateIdentifier("Nova Scotia", "NS", "CA"),
			new StateIdentifier("Nunavut", "NU", "CA"), new StateIdentifier("Ontario", "ON", "CA"),
			new StateIdentifier("Prince Edward Island", "PE", "CA"), new StateIdentifier("Quebec", "QC", "CA"),
			new StateIdentifier("Saskatchewan", "SK", "CA"), new StateIdentifier("Yukon", "YT", "CA") };

		public static readonly List<CountryCode> CountryCodes = new List<CountryCode> {
			new CountryCode("United States", "US"), new CountryCode("Canada", "CA"), new CountryCode("Mexico", "MX"),
			new CountryCode("United Kingdom", "GB"), new CountryCode("Ireland", "IE"), new CountryCode("France", "FR"),
			new CountryCode("Germany", "DE"), new CountryCode("Italy", "IT"), new CountryCode("Spain", "ES"),
			new CountryCode("Portugal", "PT"), new CountryCode("Netherlands", "NL"), new CountryCode("Belgium", "BE"),
			new CountryCode("Switzerland", "CH"), new CountryCode("Austria", "AT"), new CountryCode("Sweden", "SE"),
			new CountryCode("Norway", "NO"), new CountryCode("Denmark", "DK"), new CountryCode("Finland", "FI"),
			new CountryCode("Poland", "PL"), new CountryCode("Greece", "GR"), new CountryCode("Australia", "AU"),
			new CountryCode("New Zealand", "NZ"), new CountryCode("Japan", "JP"), new CountryCode("China", "CN"),
			new CountryCode("India", "IN"), new CountryCode("Brazil", "BR"), new CountryCode("Argentina", "AR"),
			new CountryCode("South Africa", "ZA"), new CountryCode("Egypt", "EG"), new CountryCode("Russia", "RU") };
	}
}
