/*
 * Serves a fixed set of five demo property-sale matters through IMatterService, with no storage
 * and no outside calls. GetMatterList returns the matter references as a hand-built JSON string. A
 * caller then passes one of those references to GetMapping to get that matter's full record.
 * GetMapping builds every record in memory, picks the one whose ClientReference equals the
 * argument and serializes it with Json.NET into the container's Response. The nested classes below
 * set the shape of that JSON, and neither method keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RenteTra.Domain.Interfaces;
using Newtonsoft.Json;

namespace RenteTra.Domain.Services
{
    /// <summary>
    /// The class has no fields, so an instance carries no state. The two methods can run in any
    /// order: GetMapping does not need GetMatterList to have run first, only a reference that
    /// matches one of its records.
    /// </summary>
    public class DemoMatterService : IMatterService
    {
        /// <summary>
        /// The result depends only on the list below, so every call returns the same five
        /// references in the same order.
        /// </summary>
        public MatterContainer GetMatterList()
        {
            // Each entry must match a ClientReference added in GetMapping exactly, because
            // GetMapping finds its record by plain string equality.
            var validMatterReferences = new List<string>
            {
                "2016-0001 - NSW",
                "2016-0002 - QLD",
                "2016-0003 - VIC",
                "2016-0004 - ic1",
                "2016-0005 - ic2"
            };
            
            // Builds the JSON by hand, which gives {"MatterList":["2016-0001 - NSW", ...]}. No
            // escaping is done, so a reference containing a quote or backslash would make the JSON
            // invalid.
            var result = new MatterContainer
            {
                Response = "{\"MatterList\":[" + string.Join(",", validMatterReferences.Select(x => string.Format("\"{0}\"", x)).ToArray()) + "]}",
                Status = MatterStatusEnum.RequestOK
            };
            // The list goes back as a JSON string in Response, not as a typed object, so callers
            // parse it themselves. The order in the array is the order of the list above.
            return result;
        }

        /// <summary>
        /// Returns one demo matter, serialized as JSON, for the reference given. The match is exact
        /// and case-sensitive.
        /// </summary>
        public MatterContainer GetMapping(string matter)
        {
            // The records are rebuilt on every call, so nothing is shared between calls and
            // nothing is cached.
            var matterDetailList = new List<MatterDetail>();
            // Records are added in the same order as the references in GetMatterList.
            // SettlementDate is taken from DateTime.Now at call time, so it is always fourteen
            // days after the call in server local time. A call on day 20 of a 30-day month gives
            // day 04 of the next month. The invariant culture keeps "/" as the separator, because
            // a culture with a different date separator would otherwise replace it.
            matterDetailList.Add(new MatterDetail
            {
                ClientReference = "2016-0001 - NSW",
                MatterDetailDescription = "Sale - Mr J Harlow. 48/104 Larkspur St, Pyrmont",
                PropertyDetails = new List<PropertyDetail>
                {
                    new PropertyDetail
                    {
                        // The property address for the first matter is repeated as the address of
                        // both vendors. Changing one copy does not change the others.
                        PropertyAddress = new Address
                        {
                            UnitFlatShopNumber = "48",
                            StreetNumber = "104",
                            StreetName = "Larkspur",
                            StreetType = "Street",
                            Suburb = "Pyrmont",
                            State = "NSW",
                            PostCode = "2009"
                        },
                        Parish = "Alexandria",
                        Council = "Woollahra",
                        County = "Cumberland",
                        Reason = "Purchase",
                        PurchasePrice = "$1,221,000.00",
                        SettlementDate = DateTime.Now.AddDays(14).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                        SettlementTime = "10:00 AM",
                        Area = "224",
                        NatureOfProperty = "House",
                        PropertyReferences = new List<PropertyReference>{new PropertyReference {Reference = "48/SP63903"}},
                        CrownAllotment = new CrownAllotment{Section = "992"},
                        Vendors = new List<PropertyEntity>
                        {
                            new PropertyEntity
                            {
                                // Only the Individual side of each entity is filled, so
                                // Organisation, Phone, Fax and Email go out as null for every
                                // vendor and purchaser here.
                                Individual = new Individual
                                {
                                    GivenName = "Colin",
                                    GivenName2 = "John",
                                    Surname = "Harlow"
                                },
                                Address = new Address
                                {
                                    UnitFlatShopNumber = "48",
                                    StreetNumber = "104",
                                    StreetName = "Larkspur",
                                    StreetType = "Street",
                                    Suburb = "Pyrmont",
                                    State = "NSW",
                                    PostCode = "2009"
                                }
                            },
                            new PropertyEntity
                            {
                                Individual = new Individual
                                {
                                    GivenName = "Anne",
                                    GivenName2 = "Maree",
                                    Surname = "Harlow"
                                },
                                Address = new Address
                                {
                                    UnitFlatShopNumber = "48",
                                    StreetNumber = "104",
                                    StreetName = "Larkspur",
                                    StreetType = "Street",
                                    Suburb = "Pyrmont",
                                    State = "NSW",
                                    PostCode = "2009"
                                }
                            },
                        },
                        Purchasers = new List<PropertyEntity>
                        {
                            new PropertyEntity
                            {
                                // GivenName2 is an empty string for both purchasers in this
                                // record, so the JSON carries "" for it. Their addresses set no
                                // UnitFlatShopNumber, so that key is null.
                                Individual = new Individual
                                {
                                    GivenName = "Bart",
                                    GivenName2 = "",
                                    Surname = "Dunmore"
                                },
                                Address = new Address
                                {
                                    StreetNumber = "64",
                                    StreetName = "Tamsin",
                                    StreetType = "Street",
                                    Suburb = "Neutral Bay",
                                    State = "NSW",
                                    PostCode = "2055"
                                }
                            },
                            new PropertyEntity
                            {
                                Individual = new Individual
                                {
                                    GivenName = "Julie",
                                    GivenName2 = "",
                                    Surname = "Dunmore"
                                },
                                Address = new Address
                                {
                                    StreetNumber = "64",
                                    StreetName = "Tamsin",
                                    StreetType = "Street",
                                    Suburb = "Neutral Bay",
                                    State = "NSW",
                                    PostCode = "2055"
                                }
                            },
                        }
                    },
                }
            });
            // The vendors in this record carry VIC addresses although the property is in QLD. The
            // data is written exactly as it stands.
            matterDetailList.Add(new MatterDetail
            {
                ClientReference = "2016-0002 - QLD",
                MatterDetailDescription = "Sale - Mr C Ellery. 8 Wrenfield Close, Bayview Heights",
                PropertyDetails = new List<PropertyDetail>
                {
                    new PropertyDetail
                    {
                        // StreetNumberTo is an empty string here, not null, so it is serialized as
                        // "" rather than null.
                        PropertyAddress = new Address
                        {
                            StreetNumber = "8",
                            StreetNumberTo = "",
                            StreetName = "Wrenfield",
                            StreetType = "Close",
                            Suburb = "Bayview Heights",
                            State = "QLD",
                            PostCode = "4868"
                        },
                        Parish = "Bayview Heights",
                        County = "Cairns",
                        Council = "Fraser Coast",
                        Reason = "Sale",
                        PurchasePrice = "$550,000.00",
                        SettlementDate = DateTime.Now.AddDays(14).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                        SettlementTime = "",
                        Area = "360",
                        NatureOfProperty = "House",
                        
                        PropertyReferences = new List<PropertyReference>
                        {
                            new PropertyReference {Reference = "137/RP747634"}
                        },
                        LotPlans = new List<LotPlan>
                        {
                            new LotPlan{Lot = "137", PlanType = "RP", PlanNumber = "747634", Section = "", TitleReference = "21402081"}
                        },
                        CrownAllotment = new CrownAllotment
                        {
                            Section = "992"
                        },
                        Vendors = new List<PropertyEntity>
                        {
                            new PropertyEntity
                            {
                                // This is the only record that sets both PropertyReferences and
                                // LotPlans, and its LotPlan is the only one with a TitleReference.
                                // The Lot, PlanType and PlanNumber hold the same parts as the
                                // single PropertyReference string, but nothing keeps the two in
                                // step.
                                Individual = new Individual
                                {
                                    GivenName = "Roger",
                                    GivenName2 = "John",
                                    Surname = "Ashcombe"
                                },
                                Address = new Address
                                {
                                    StreetNumber = "16",
                                    StreetName = "Alderbrook",
                                    StreetType = "Avenue",
                                    Suburb = "Black Rock",
                                    State = "VIC",
                                    PostCode = "3189"
                                }
                            },
                            new PropertyEntity
                            {
                                Individual = new Individual
                                {
                                    GivenName = "Olive",
                                    GivenName2 = "May",
                                    Surname = "Ashcombe"
                                },
                                Address = new Address
                                {
                                    StreetNumber = "16",
                                    StreetName = "Alderbrook",
                                    StreetType = "Avenue",
                                    Suburb = "Black Rock",
                                    State = "VIC",
                                    PostCode = "3189"
                                }
                            }
                        },
                        Purchasers = new List<PropertyEntity>
                        {
                            new PropertyEntity
                            {
                                // SettlementTime in this record is an empty string, while records
                                // one and three give a clock time. The field can therefore arrive
                                // either as "" or with a value.
                                Individual = new Individual
                                {
                                    GivenName = "Bill",
                                    GivenName2 = "Frederick",
                                    Surname = "Thornley"
                                },
                                Address = new Address
                                {
                                    StreetNumber = "27",
                                    StreetName = "Quillon",
                                    StreetType = "Street",
                                    Suburb = "Battery Hill",
                                    State = "QLD",
                                    PostCode = "4551"
                                }
                            },
                            new PropertyEntity
                            {
                                Individual = new Individual
                                {
                                    GivenName = "Sheila",
                                    GivenName2 = "Mildred",
                                    Surname = "Thornley"
                                },
                                Address = new Address
                                {
                                    StreetNumber = "27",
                                    StreetName = "Quillon",
                                    StreetType = "Street",
                                    Suburb = "Battery Hill",
                                    State = "QLD",
                                    PostCode = "4551"
                                }
                            }
                        }                                              
                    }
                },
            });
            // This record sets no Council, Area, PropertyReferences or CrownAllotment, so those
            // serialize as null. It is the only record with VolumeFolios. Because Folio is a
            // string, its leading zero survives serialization.
            matterDetailList.Add(new MatterDetail
            {
                ClientReference = "2016-0003 - VIC",
                MatterDetailDescription = "Sale - Mr & Mrs L Pemberly. 9/32 Marlowe Street, St Kilda",
                PropertyDetails = new List<PropertyDetail>
                {
                    new PropertyDetail
                    {
                        // The 2016-0004 record repeats these address values and the same
                        // description, so the two records can be told apart only by
                        // ClientReference and by what else they fill in.
                        PropertyAddress = new Address
                        {
                            UnitFlatShopNumber = "9",
                            StreetNumber = "32",
                            StreetNumberTo = "",
                            StreetName = "Marlowe",
                            StreetType = "Street",
                            Suburb = "St Kilda",
                            State = "VIC",
                            PostCode = "3182"
                        },
                        
                        Reason = "Purchase",
                        PurchasePrice = "$620,900.00",
                        SettlementDate = DateTime.Now.AddDays(14).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                        SettlementTime = "12:00 PM",
                        Parish = "Melbourne",
                        County = "Bourke",
                        NatureOfProperty = "Unit",
                        VolumeFolios = new List<VolumeFolio>
                        {
                            new VolumeFolio{Volume = "9609", Folio = "032"}
                        },
                        LotPlans = new List<LotPlan>
                        {
                            new LotPlan{Lot = "1", PlanType = "RP", PlanNumber = "15348", Section = ""}
                        },
                        Vendors = new List<PropertyEntity>
                        {
                            new PropertyEntity
                            {
                                // Vendor addresses here differ from PropertyAddress, so the vendor
                                // Address is not always the property address as it is in the first
                                // record.
                                Individual = new Individual
                                {
                                    GivenName = "Leonard",
                                    GivenName2 = "John",
                                    Surname = "Pemberly"
                                },
                                Address = new Address
                                {
                                    StreetNumber = "21",
                                    StreetName = "Birchmere",
                                    StreetType = "Street",
                                    Suburb = "Ashburton",
                                    State = "VIC",
                                    PostCode = "3147"
                                }
                            },
                            new PropertyEntity
                            {
                                Individual = new Individual
                                {
                                    GivenName = "Janette",
                                    GivenName2 = "Audrey",
                                    Surname = "Pemberlie"
                                },
                                Address = new Address
                                {
                                    StreetNumber = "21",
                                    StreetName = "Birchmere",
                                    StreetType = "Street",
                                    Suburb = "Ashburton",
                                    State = "VIC",
                                    PostCode = "3147"
                                }
                            }
                        },
                        Purchasers = new List<PropertyEntity>
                        {
                            new PropertyEntity
                            {
                                // No Individual in any record sets Title, Gender or DateOfBirth,
                                // so those keys always appear as null.
                                Individual = new Individual
                                {
                                    GivenName = "James",
                                    GivenName2 = "William",
                                    Surname = "Fenwick"
                                },
                                Address = new Address
                                {
                                    StreetNumber = "27",
                                    StreetName = "Coveny",
                                    StreetType = "Street",
                                    Suburb = "Seaford",
                                    State = "VIC",
                                    PostCode = "3198"
                                }
                            },
                            new PropertyEntity
                            {
                                Individual = new Individual
                                {
                                    GivenName = "Jill",
                                    GivenName2 = "Mildred",
                                    Surname = "Fenwick"
                                },
                                Address = new Address
                                {
                                    StreetNumber = "27",
                                    StreetName = "Coveny",
                                    StreetType = "Street",
                                    Suburb = "Seaford",
                                    State = "VIC",
                                    PostCode = "3198"
                                }
                            }
                        }
                    }
                }
            });
            // This record and the next give only an address and description. Every other property
            // field is serialized as null or 0.
            matterDetailList.Add(new MatterDetail
            {
                ClientReference = "2016-0004 - ic1",
                MatterDetailDescription = "Sale - Mr & Mrs L Pemberly. 9/32 Marlowe Street, St Kilda",
                PropertyDetails = new List<PropertyDetail>
                {
                    new PropertyDetail
                    {
                        // StreetNumberTo is not set here, so it serializes as null, unlike the ""
                        // in the 2016-0003 address with the same other values.
                        PropertyAddress = new Address
                        {
                            UnitFlatShopNumber = "9",
                            StreetNumber = "32",
                            StreetName = "Marlowe",
                            StreetType = "Street",
                            Suburb = "St Kilda",
                            State = "VIC",
                            PostCode = "3182"
                        }
                    }
                }
            });
            // All five records are built on every call before the lookup runs, even when the
            // reference asked for is the first one.
            matterDetailList.Add(new MatterDetail
            {
                ClientReference = "2016-0005 - ic2",
                MatterDetailDescription = "Sale - Mr S Brightwater. 174 Hollisford Street, Paddington",
                PropertyDetails = new List<PropertyDetail>
                {
                    new PropertyDetail
                    {
                        // No UnitFlatShopNumber is set, so the key is written as null rather than
                        // left out, because the SerializeObject call passes no settings that drop
                        // null values.
                        PropertyAddress = new Address
                        {
                            StreetNumber = "174",
                            StreetName = "Hollisford",
                            StreetType = "Street",
                            Suburb = "Paddington",
                            State = "NSW",
                            PostCode = "2021"
                        }
                    }
                }
            });

            // First throws InvalidOperationException when no reference matches, including when
            // matter is null. This service never returns an error status.
            return new MatterContainer
            {
                Response = JsonConvert.SerializeObject(matterDetailList.First(x => x.ClientReference == matter)),
                Status = MatterStatusEnum.RequestOK
            };
        }

        #region Sub-Classes

        /// <summary>
        /// This is the shape each matter is serialized into. Property names become the JSON keys,
        /// so renaming a property changes the wire format.
        /// </summary>
        public class MatterDetail
        {
            /// <summary>
            /// No record sets Id, so it is serialized as 0 here and on every nested type.
            /// </summary>
            public int Id { get; set; }
            /// <summary>
            /// This is the key GetMapping compares against with ordinal string equality. It must be
            /// unique across the records, because only the first match is returned and a duplicate
            /// would never be reached.
            /// </summary>
            public string ClientReference { get; set; }
            /// <summary>
            /// No record sets this, so it is null in every response.
            /// </summary>
            public string RetailerReference { get; set; }
            /// <summary>
            /// LawyerDetail is left unset by every record, so the lawyer object is null in the
            /// JSON.
            /// </summary>
            public virtual LawyerDetail LawyerDetail { get; set; }
            /// <summary>
            /// Each matter can hold several properties, and every demo record holds exactly one.
            /// </summary>
            public virtual List<PropertyDetail> PropertyDetails { get; set; }
            /// <summary>
            /// Parties at matter level are kept apart from the Vendors and Purchasers lists of each
            /// property, and no record fills this list.
            /// </summary>
            public virtual List<Individual> Individuals { get; set; }
            /// <summary>
            /// No record fills this list either, so it serializes as null rather than as an empty
            /// array.
            /// </summary>
            public virtual List<Organisation> Organisations { get; set; }
            /// <summary>
            /// This is free text that repeats the address in readable form. It is not derived from
            /// PropertyAddress, so the two can differ if only one is edited.
            /// </summary>
            public string MatterDetailDescription { get; set; }
        }

        /// <summary>
        /// Dates, times, prices and areas are kept as preformatted strings, such as "$1,221,000.00"
        /// and "dd/MM/yyyy", and are passed on without being parsed.
        /// </summary>
        public class PropertyDetail
        {
            public int Id { get; set; }
            public virtual Address PropertyAddress { get; set; }
            /// <summary>
            /// No record sets Locality. The place name travels in PropertyAddress.Suburb instead.
            /// </summary>
            public string Locality { get; set; }
            public string Council { get; set; }
            public string County { get; set; }
            public string Parish { get; set; }
            public string NatureOfProperty { get; set; }
            public virtual List<PropertyReference> PropertyReferences { get; set; }
            public virtual List<LotPlan> LotPlans { get; set; }
            public virtual List<VolumeFolio> VolumeFolios { get; set; }
            /// <summary>
            /// CouncilPropertyNumber and Spi are never set by the demo data, so both are null in
            /// every response.
            /// </summary>
            public string CouncilPropertyNumber { get; set; }
            public string Spi { get; set; }
            /// <summary>
            /// Only the first two records set a CrownAllotment, and they fill only its Section.
            /// </summary>
            public virtual CrownAllotment CrownAllotment { get; set; }
            /// <summary>
            /// Proprietors, Vendors and Purchasers use the same entity type. Which role an entity
            /// has comes only from the list it sits in.
            /// </summary>
            public virtual List<PropertyEntity> Proprietors { get; set; }
            /// <summary>
            /// Both full-detail lists hold two entities in records one to three and are null in
            /// records four and five.
            /// </summary>
            public virtual List<PropertyEntity> Vendors { get; set; }
            public virtual List<PropertyEntity> Purchasers { get; set; }
            /// <summary>
            /// The date is a string in dd/MM/yyyy form, so serialization involves no date type or
            /// time zone. A consumer has to parse it with that exact pattern.
            /// </summary>
            public string SettlementDate { get; set; }
            public string SettlementTime { get; set; }
            /// <summary>
            /// Area values such as "224" are sent without an AreaUnit, so the unit is not stated in
            /// any record.
            /// </summary>
            public string AreaUnit { get; set; }
            public string Area { get; set; }
            public string Reason { get; set; }
            /// <summary>
            /// The price includes a currency sign and thousands separators. A plain invariant
            /// decimal.Parse on "$1,221,000.00" fails unless currency styles are allowed.
            /// </summary>
            public string PurchasePrice { get; set; }
            /// <summary>
            /// No record sets MapReferences, AgentDetails or OwnersCorporation, so all three are
            /// null in every response.
            /// </summary>
            public virtual List<MapReference> MapReferences { get; set; }
            public virtual List<AgentDetail> AgentDetails { get; set; }
            public virtual OwnersCorporation OwnersCorporation { get; set; }
        }

        /// <summary>
        /// Splits a title reference into lot, plan type and plan number. Section is set to "" in
        /// the demo data, while Block and the stage and redevelopment fields stay null.
        /// </summary>
        public class LotPlan
        {
            public int Id { get; set; }
            public string Lot { get; set; }
            public string PlanType { get; set; }
            public string PlanNumber { get; set; }
            public string Section { get; set; }
            public string Block { get; set; }
            public string StageNumber { get; set; }
            public string RedevelopmentNumber { get; set; }
            /// <summary>
            /// Only the LotPlan in the second record sets TitleReference.
            /// </summary>
            public string TitleReference { get; set; }
        }

        /// <summary>
        /// Pairs an organisation with its contact list. No demo record creates one.
        /// </summary>
        public class OwnersCorporation
        {
            public int Id { get; set; }
            public virtual Organisation Organisation { get; set; }
            public virtual List<ContactDetail> ContactDetails { get; set; }
        }

        /// <summary>
        /// Volume and Folio are strings, so a value with leading zeros such as "032" keeps them in
        /// the JSON.
        /// </summary>
        public class VolumeFolio
        {
            public int Id { get; set; }
            public string Volume { get; set; }
            public string Folio { get; set; }
        }

        /// <summary>
        /// It has the same members as LawyerDetail and OwnersCorporation. The JSON does not name
        /// the type, so the three are told apart only by the property that holds them.
        /// </summary>
        public class AgentDetail
        {
            public int Id { get; set; }
            public virtual Organisation Organisation { get; set; }
            public virtual List<ContactDetail> ContactDetails { get; set; }
        }

        /// <summary>
        /// Page and Grid are strings, so grid values containing letters pass through unchanged.
        /// </summary>
        public class MapReference
        {
            public int Id { get; set; }
            public string MapType { get; set; }
            public string Page { get; set; }
            public string Grid { get; set; }
        }

        /// <summary>
        /// A party to a property is either an Individual or an Organisation. The demo data fills
        /// only Individual.
        /// </summary>
        public class PropertyEntity
        {
            public int Id { get; set; }
            public virtual Individual Individual { get; set; }
            public virtual Organisation Organisation { get; set; }
            public virtual Address Address { get; set; }
            /// <summary>
            /// Contact fields sit directly on the entity, separate from the ContactDetail type used
            /// by agents and lawyers. No demo record sets them.
            /// </summary>
            public string Phone { get; set; }
            public string Fax { get; set; }
            public string Email { get; set; }
        }

        /// <summary>
        /// Its own Parish is separate from PropertyDetail.Parish. The demo records set only
        /// Section, so this Parish is null.
        /// </summary>
        public class CrownAllotment
        {
            public int Id { get; set; }
            public string Allotment { get; set; }
            public string Block { get; set; }
            public string Section { get; set; }
            public string Portion { get; set; }
            public string SubDivision { get; set; }
            public string Parish { get; set; }
        }

        /// <summary>
        /// Holds one reference string as written, for example the lot-and-plan form in the first
        /// two records. Nothing here splits or checks it.
        /// </summary>
        public class PropertyReference
        {
            public int Id { get; set; }
            public string Reference { get; set; }
        }

        public class LawyerDetail
        {
            public int Id { get; set; }
            public virtual Organisation Organisation { get; set; }
            public virtual List<ContactDetail> ContactDetails { get; set; }
        }

        /// <summary>
        /// AcnOrAbn is a single string for either identifier, so nothing records which kind a value
        /// is.
        /// </summary>
        public class Organisation
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string AcnOrAbn { get; set; }
        }

        /// <summary>
        /// Can hold a street address, a PO box address and a DX address side by side. Nothing here
        /// requires exactly one of them to be set.
        /// </summary>
        public class ContactDetail
        {
            public int Id { get; set; }
            public virtual Individual Individual { get; set; }
            public virtual Address Address { get; set; }
            public virtual PoBoxAddress PoBoxAddress { get; set; }
            public virtual DxAddress DxAddress { get; set; }
            public string Email { get; set; }
            public string Phone { get; set; }
            public string Fax { get; set; }
        }

        /// <summary>
        /// PostCode is a string, so postcodes with leading zeros keep them.
        /// </summary>
        public class PoBoxAddress
        {
            public int Id { get; set; }
            public string PoBoxType { get; set; }
            public string Number { get; set; }
            public string Suburb { get; set; }
            public string State { get; set; }
            public string PostCode { get; set; }
            public string Instructions { get; set; }
        }

        /// <summary>
        /// DateOfBirth is a string rather than a DateTime, so its format is whatever the setter
        /// writes.
        /// </summary>
        public class Individual
        {
            public int Id { get; set; }
            public string Title { get; set; }
            public string GivenName { get; set; }
            /// <summary>
            /// An empty string is used here for a person with no second given name, as with the
            /// first record's purchasers.
            /// </summary>
            public string GivenName2 { get; set; }
            public string Surname { get; set; }
            public string Gender { get; set; }
            public string DateOfBirth { get; set; }
        }

        /// <summary>
        /// The Id and the extra fields such as BuildingName and LotNumber are still serialized when
        /// they are unset.
        /// </summary>
        public class Address
        {
            public int Id { get; set; }
            public string BuildingName { get; set; }
            public string LotNumber { get; set; }
            public string UnitFlatShopNumber { get; set; }
            public string StreetNumber { get; set; }
            /// <summary>
            /// This is the upper end of a street-number range. The records leave it either "" or
            /// unset, so consumers see both "" and null.
            /// </summary>
            public string StreetNumberTo { get; set; }
            public string StreetName { get; set; }
            public string StreetType { get; set; }
            public string Suburb { get; set; }
            public string State { get; set; }
            public string PostCode { get; set; }
        }

        /// <summary>
        /// It has a Suburb and State but no PostCode, unlike PoBoxAddress, and none of its fields
        /// are set by the demo data.
        /// </summary>
        public class DxAddress
        {
            public int Id { get; set; }
            public string Number { get; set; }
            public string Exchange { get; set; }
            public string Suburb { get; set; }
            public string State { get; set; }
        }

        #endregion

    }
}
