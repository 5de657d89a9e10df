/*
 * Holds fixed place names as string constants, grouped by region in nested classes, and exposes
 * each group as a list that preserves declaration order. The constant classes only name values;
 * CitiesPerRegion reads them to build its lists, so a constant added to a nested class shows up in
 * a list only if it is also added to the matching getter. The strings are stored exactly as
 * written, with mixed letter case, with or without accents, and with a repeated value. Any
 * comparison against them therefore depends on that exact text, since nothing here normalizes it.
 */
using System.Collections.Generic;

namespace Bratera.Foundations.Globalization {
    /// <summary>
    /// Container for the regional constant classes. Instances carry no data, so the public
    /// constructors have nothing to set up.
    /// </summary>
    public class Cities {
        public Cities() {}
        /// <summary>
        /// Twenty-eight constants, all of which appear in CitiesPerRegion.CanaryIslands.
        /// </summary>
        public class CanaryIslands {
            /// <summary>
            /// The two lowercase entries here sit beside capitalized forms such as
            /// LasPalmasDeGranCanaria, so a case-sensitive lookup finds las palmas only in
            /// lowercase.
            /// </summary>
            public const string LasPalmas = "las palmas";
            public const string PuertoDelCarmen = "puerto del carmen";

            public const string LasPalmasDeGranCanaria = "Las Palmas de Gran Canaria";
            public const string Arona = "Arona";
            public const string Arucas = "Arucas";
            public const string PuertoDeLaCruz = "Puerto de la Cruz";
            public const string Tacoronte = "Tacoronte";
            /// <summary>
            /// Accented spellings such as Guía and Güímar are kept as they are, so input without
            /// accents will not equal them under ordinal comparison.
            /// </summary>
            public const string GuiaDeIsora = "Guía de Isora";
            public const string Guimar = "Güímar";
            public const string ElRosario = "El Rosario";
            public const string GranadillaDeAbona = "Granadilla de Abona";
            public const string LosRealejos = "Los Realejos";
            public const string Candelaria = "Candelaria";
            public const string Yaiza = "Yaiza";
            public const string Tuineje = "Tuineje";
            public const string Arrecife = "Arrecife";
            public const string LaOliva = "La Oliva";
            public const string Teguise = "Teguise";
            public const string Tias = "Tías";
            public const string Telde = "Telde";
            /// <summary>
            /// Ingenio1 and Ingenio2 hold the same text, so the Canary list contains Ingenio twice
            /// and has 27 distinct values among its 28 entries.
            /// </summary>
            public const string Ingenio1 = "Ingenio";
            public const string SantiagoDelTeide = "Santiago del Teide";
            public const string Mogan = "Mogán";
            public const string Galdar = "Gáldar";
            public const string Ingenio2 = "Ingenio";
            public const string PuertoDelRosario = "Puerto del Rosario";
            /// <summary>
            /// Lowercase like LasPalmas, unlike most names in this class.
            /// </summary>
            public const string Lanzarote = "lanzarote";
            public const string Tenerife = "tenerife";
            public CanaryIslands() {}
        }

        /// <summary>
        /// Forty-two constants, all of which appear in CitiesPerRegion.Corsica. Hyphens,
        /// apostrophes and accents are part of the values.
        /// </summary>
        public class Corsica {
            public const string Ajaccio = "Ajaccio";
            public const string Bastia = "Bastia";
            public const string PortoVecchio = "Porto-Vecchio";
            public const string Borgo = "Borgo";
            public const string Corte = "Corte";
            public const string Biguglia = "Biguglia";
            public const string Calvi = "Calvi";
            public const string Furiani = "Furiani";
            public const string Lucciana = "Lucciana";
            public const string Ghisonaccia = "Ghisonaccia";
            public const string Propriano = "Propriano";
            public const string Bastelicaccia = "Bastelicaccia";
            public const string PrunelliDiFiumorbo = "Prunelli-di-Fiumorbo";
            public const string VilleDiPietrabugno = "Ville-di-Pietrabugno";
            public const string Sartene = "Sartène";
            public const string Alata = "Alata";
            public const string Bonifacio = "Bonifacio";
            public const string PentaDiCasinca = "Penta-di-Casinca";
            /// <summary>
            /// Uses a typographic apostrophe and an accented capital letter, so only that exact
            /// text matches.
            /// </summary>
            public const string LileRousse = "L'Île-Rousse";
            public const string SanMartinoDiLota = "San-Martino-di-Lota";
            public const string Afa = "Afa";
            public const string GrossetoPrugna = "Grosseto-Prugna";
            public const string Vescovato = "Vescovato";
            public const string Zonza = "Zonza";
            public const string SarrolaCarcopino = "Sarrola-Carcopino";
            /// <summary>
            /// Separated by a space rather than the hyphens used by similar names in this class.
            /// </summary>
            public const string CuttoliCorticchiato = "Cuttoli Corticchiato";
            public const string Peri = "Peri";
            public const string Appietto = "Appietto";
            public const string Albitreccia = "Albitreccia";
            public const string Lecci = "Lecci";
            public const string SariSolenzara = "Sari-Solenzara";
            public const string Ota = "Ota";
            public const string Cauro = "Cauro";
            public const string Figari = "Figari";
            public const string Pietrosella = "Pietrosella";
            public const string Sotta = "Sotta";
            public const string Ventiseri = "Ventiseri";
            public const string Calenzana = "Calenzana";
            public const string Aleria = "Aléria";
            public const string SantaMariaDiLota = "Santa-Maria-di-Lota";
            public const string SanNicolao = "San-Nicolao";
            public const string Cervione = "Cervione";
            public Corsica() {}
        }

        /// <summary>
        /// Eleven constants, all of which appear in CitiesPerRegion.Madeira.
        /// </summary>
        public class Madeira {
            public const string Calheta = "Calheta";
            public const string PortoSanto = "Porto Santo";
            /// <summary>
            /// Written without accents, unlike the accented names in the Canary Islands and Corsica
            /// groups.
            /// </summary>
            public const string SaoVicente = "Sao Vicente";
            public const string PortoMoniz = "Porto Moniz";
            public const string Santana = "Santana";
            public const string PontaDoSol = "Ponta do Sol";
            public const string RibeiraBrava = "Ribeira Brava";
            public const string Machico = "Machico";
            public const string CamaraDeLobos = "Camara de Lobos";
            public const string SantaCruz = "Santa Cruz";
            public const string Funchal = "Funchal";
            public Madeira() {}
        }

        /// <summary>
        /// Nine constants, all of which appear in CitiesPerRegion.Azores.
        /// </summary>
        public class Azores {
            public const string SaoMiguel = "Sao Miguel";
            public const string Terceira = "Terceira";
            public const string Faial = "Faial";
            public const string Pico = "Pico";
            public const string SaoJorge = "Sao Jorge";
            public const string SantaMaria = "Santa Maria";
            public const string Graciosa = "Graciosa";
            public const string Flores = "Flores";
            public const string Corvo = "Corvo";
            public Azores() {}
        }
    }

    /// <summary>
    /// Exposes each regional group as a read-only list view whose entries follow the order of the
    /// nested constants.
    /// </summary>
    public class CitiesPerRegion {
        /// <summary>
        /// Each read builds a new List, so callers never share an instance, and repeated reads in a
        /// loop allocate each time.
        /// </summary>
        public static IReadOnlyList<string> CanaryIslands {
            get {
                // The returned object is a List<string> behind the read-only interface, so a
                // caller that casts it back can modify that copy only.
                return new List<string>() {
                    Cities.CanaryIslands.LasPalmas,
                    Cities.CanaryIslands.PuertoDelCarmen,
                    Cities.CanaryIslands.LasPalmasDeGranCanaria,
                    Cities.CanaryIslands.Arona,
                    Cities.CanaryIslands.Arucas,
                    Cities.CanaryIslands.PuertoDeLaCruz,
                    Cities.CanaryIslands.Tacoronte,
                    Cities.CanaryIslands.GuiaDeIsora,
                    Cities.CanaryIslands.Guimar,
                    Cities.CanaryIslands.ElRosario,
                    Cities.CanaryIslands.GranadillaDeAbona,
                    Cities.CanaryIslands.LosRealejos,
                    Cities.CanaryIslands.Candelaria,
                    Cities.CanaryIslands.Yaiza,
                    Cities.CanaryIslands.Tuineje,
                    Cities.CanaryIslands.Arrecife,
                    Cities.CanaryIslands.LaOliva,
                    Cities.CanaryIslands.Teguise,
                    Cities.CanaryIslands.Tias,
                    Cities.CanaryIslands.Telde,
                    Cities.CanaryIslands.Ingenio1,
                    Cities.CanaryIslands.SantiagoDelTeide,
                    Cities.CanaryIslands.Mogan,
                    Cities.CanaryIslands.Galdar,
                    Cities.CanaryIslands.Ingenio2,
                    Cities.CanaryIslands.PuertoDelRosario,
                    Cities.CanaryIslands.Lanzarote,
                    Cities.CanaryIslands.Tenerife
                };
            }
        }
        /// <summary>
        /// Returns 42 entries with no duplicates, in the order of Cities.Corsica.
        /// </summary>
        public static IReadOnlyList<string> Corsica {
            get {
                return new List<string>() {
                    Cities.Corsica.Ajaccio,
                    Cities.Corsica.Bastia,
                    Cities.Corsica.PortoVecchio,
                    Cities.Corsica.Borgo,
                    Cities.Corsica.Corte,
                    Cities.Corsica.Biguglia,
                    Cities.Corsica.Calvi,
                    Cities.Corsica.Furiani,
                    Cities.Corsica.Lucciana,
                    Cities.Corsica.Ghisonaccia,
                    Cities.Corsica.Propriano,
                    Cities.Corsica.Bastelicaccia,
                    Cities.Corsica.PrunelliDiFiumorbo,
                    Cities.Corsica.VilleDiPietrabugno,
                    Cities.Corsica.Sartene,
                    Cities.Corsica.Alata,
                    Cities.Corsica.Bonifacio,
                    Cities.Corsica.PentaDiCasinca,
                    Cities.Corsica.LileRousse,
                    Cities.Corsica.SanMartinoDiLota,
                    Cities.Corsica.Afa,
                    Cities.Corsica.GrossetoPrugna,
                    Cities.Corsica.Vescovato,
                    Cities.Corsica.Zonza,
                    Cities.Corsica.SarrolaCarcopino,
                    Cities.Corsica.CuttoliCorticchiato,
                    Cities.Corsica.Peri,
                    Cities.Corsica.Appietto,
                    Cities.Corsica.Albitreccia,
                    Cities.Corsica.Lecci,
                    Cities.Corsica.SariSolenzara,
                    Cities.Corsica.Ota,
                    Cities.Corsica.Cauro,
                    Cities.Corsica.Figari,
                    Cities.Corsica.Pietrosella,
                    Cities.Corsica.Sotta,
                    Cities.Corsica.Ventiseri,
                    Cities.Corsica.Calenzana,
                    Cities.Corsica.Aleria,
                    Cities.Corsica.SantaMariaDiLota,
                    Cities.Corsica.SanNicolao,
                    Cities.Corsica.Cervione
                };
            }
        }

        /// <summary>
        /// Returns 11 entries, in the order of Cities.Madeira.
        /// </summary>
        public static IReadOnlyList<string> Madeira {
            get {
                return new List<string>() {
                    Cities.Madeira.Calheta,
                    Cities.Madeira.PortoSanto,
                    Cities.Madeira.SaoVicente,
                    Cities.Madeira.PortoMoniz,
                    Cities.Madeira.Santana,
                    Cities.Madeira.PontaDoSol,
                    Cities.Madeira.RibeiraBrava,
                    Cities.Madeira.Machico,
                    Cities.Madeira.CamaraDeLobos,
                    Cities.Madeira.SantaCruz,
                    Cities.Madeira.Funchal
                };
            }
        }

        /// <summary>
        /// Returns 9 entries, in the order of Cities.Azores.
        /// </summary>
        public static IReadOnlyList<string> Azores {
            get {
                return new List<string>() {
                    Cities.Azores.SaoMiguel,
                    Cities.Azores.Terceira,
                    Cities.Azores.Faial,
                    Cities.Azores.Pico,
                    Cities.Azores.SaoJorge,
                    Cities.Azores.SantaMaria,
                    Cities.Azores.Graciosa,
                    Cities.Azores.Flores,
                    Cities.Azores.Corvo
                };
            }
        }
    }
}
