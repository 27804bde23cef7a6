/*
 * Holds one IBS, CBS and IS tax record that is linked to a source document through Origem and
 * IdOrigem. Every value is stored exactly as it was set, and nothing is computed from other
 * values. Each setter compares the new value with the stored one. Only when they differ does it
 * store the value and report the matching CamposIbsCbs member to ManageDirty. Four tax-situation
 * and tax-class identifiers drive SituacaoTributariaBO and ClasseTributariaBO objects, which are
 * loaded lazily through repositorio and cached until their identifier changes. Atualiza copies a
 * whole IbsCbsDTO in through the setters. OrigemChanged keeps IdOrigem and repositorio in step
 * with the source object whenever that object raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using DataTransfer.DTO.IbsCbsIsDTO;
using Domain.interfaces;
using Constants.EnumsIntegrador;

// 2025-12-30 RTC 9041 - Criar entidade tb_impostos_ibs_cbs para acomodar a reforma tributária da receita federal
// 2025-12-30 RTC 9041 - Inclusão da situação tributária e classe tributária.

namespace Domain.Vendas
{
    /// <summary>
    /// The state of this entity is the private fields below plus the marks that ManageDirty records
    /// in BasicBO, one CamposIbsCbs member for each property whose value actually changed. No
    /// property validates ranges or computes anything, so keeping the values mutually consistent is
    /// left to whoever sets them.
    /// </summary>
    public class IbsCbsBO : BasicBO
    {
        /// <summary>
        /// Nullable identifiers for the tax situation and tax class, for both the general regime
        /// and the regular regime. Null means none is chosen. Each one pairs with a cached object
        /// declared just below, which the matching getter loads by this id.
        /// </summary>
        private int? idCstIBSCBS;
        private int? idClassTribIBSCBS;
        private int? idCstRegularIbsCbs;
        private int? idClassTribRegularIbsCbs;

        /// <summary>
        /// Caches for the loaded situation and class objects, where null means not loaded yet. The
        /// four id setters reset their cache to null whenever the id changes, so a getter never
        /// keeps serving an object that belongs to an older id.
        /// </summary>
        private SituacaoTributariaBO situacaoTributaria;
        private ClasseTributariaBO classeTributaria;
        private SituacaoTributariaBO situacaoTributariaRegular;
        private ClasseTributariaBO classeTributariaRegular;

        /// <summary>
        /// origem holds the kind of source document as text, compared ordinally by its setter.
        /// idOrigem is that document's id, which OrigemChanged keeps refreshed from the source
        /// object.
        /// </summary>
        private string origem;
        private int idOrigem;
        /// <summary>
        /// IS fields: a situation id and a class id, which, unlike the IBS and CBS ids, have no
        /// cached objects and no lazy getters, followed by the IS base, rates, unit, quantity and
        /// amount.
        /// </summary>
        private int? idCstIS;
        private int? idClassTribIS;
        private decimal? valorBcIs;
        private decimal? aliquotaIs;
        private decimal? aliquotaIsEspecifica;
        private string uTribIs;
        /// <summary>
        /// Backs QuantidadeTributavelIs. The field name lacks the Is suffix carried by the property
        /// and by its CamposIbsCbs member.
        /// </summary>
        private decimal? quantidadeTributavel;
        private decimal? valorIs;
        /// <summary>
        /// General-regime values start with one base shared by all three taxes. Then the state IBS,
        /// the municipal IBS and the CBS each get a rate, deferral percentage, deferral amount,
        /// refund amount, rate-reduction percentage, effective rate and tax amount. valorIbs sits
        /// between the IBS and CBS groups.
        /// </summary>
        private decimal? valorBcIbsCbs;
        private decimal? aliquotaIbsUf;
        private decimal? percDiferimentoIbsUf;
        private decimal? vlrDiferimentoIbsUf;
        private decimal? valorDevolucaoTributoIbsUf;
        private decimal? percReducaoAliquotaIbsUf;
        private decimal? aliquotaEfetivaIbsUf;
        private decimal? valorIbsUf;
        private decimal? aliquotaIbsMunicipio;
        private decimal? percDiferimentoIbsMunicipio;
        private decimal? vlrDiferimentoIbsMunicipio;
        private decimal? valorDevolucaoTributoIbsMunicipio;
        private decimal? percReducaoAliquotaIbsMunicipio;
        private decimal? aliquotaEfetivaIbsMunicipio;
        private decimal? valorIbsMunicipio;
        private decimal? valorIbs;
        private decimal? aliquotaCbs;
        private decimal? percDiferimentoCbs;
        private decimal? vlrDiferimentoCbs;
        private decimal? valorDevolucaoTributoCbs;
        private decimal? percReducaoAliquotaCbs;
        private decimal? aliquotaEfetivaCbs;
        private decimal? valorCbs;
        /// <summary>
        /// Presumed credit per operation: a code and a single base shared by IBS and CBS. Each tax
        /// then has a percentage, a credit amount and an amount under suspensive condition.
        /// </summary>
        private string codigoCredPresOper;
        private decimal? vlrBcCredPresOper;
        private decimal? percCredPresIbs;
        private decimal? vlrCredPresIbs;
        private decimal? vlrCredPresCondSusIbs;
        private decimal? percCredPresCbs;
        private decimal? vlrCredPresCbs;
        private decimal? vlrCredPresCondSusCbs;
        /// <summary>
        /// Monophasic taxation comes in four groups: own, subject to retention, retained earlier
        /// and deferred. Each group has a quantity or percentage, per-unit ad rem rates and amounts
        /// for IBS and CBS, and the per-item totals close the block.
        /// </summary>
        private decimal? qBcMonofasia;
        private decimal? aliquotaAdRemIbs;
        private decimal? aliquotaAdRemCbs;
        private decimal? valorIbsMonofasico;
        private decimal? valorCbsMonofasica;
        private decimal? qBcMonofasiaRetencao;
        private decimal? aliquotaAdRemIbsRetencao;
        private decimal? valorIbsMonofasicoRetencao;
        private decimal? aliquotaAdRemCbsRetencao;
        private decimal? valorCbsMonofasicaRetencao;
        private decimal? qBcMonofasiaRetida;
        private decimal? aliquotaAdRemIbsRetida;
        private decimal? valorIbsMonofasicoRetido;
        private decimal? aliquotaAdRemCbsRetida;
        private decimal? valorCbsMonofasicaRetida;
        private decimal? percDiferimentoIbsMonofasia;
        private decimal? valorIbsMonofasicoDiferido;
        private decimal? percDiferimentoCbsMonofasia;
        private decimal? valorCbsMonofasicaDiferida;
        private decimal? valorTotalIbsMonofasicoItem;
        private decimal? valorTotalCbsMonofasicaItem;
        /// <summary>
        /// Amounts of IBS and CBS to transfer, then the presumed IBS credit of the ZFM with its
        /// competence and type kept as text and its amount as a decimal.
        /// </summary>
        private decimal? valorIbsTransferido;
        private decimal? valorCbsTransferido;
        private string competApurCredPresIbsZfm;
        private string tipoCredPresIbsZfm;
        private decimal? valorCredPresIbsZfm;
        /// <summary>
        /// Regular-regime rates and amounts for the state IBS, the municipal IBS and the CBS. They
        /// are stored beside the general-regime values and never derived from them.
        /// </summary>
        private decimal? aliquotaRegularIbsUf;
        private decimal? valorRegularIbsUf;
        private decimal? aliquotaRegularIbsMunicipio;
        private decimal? valorRegularIbsMunicipio;
        private decimal? aliquotaRegularCbs;
        private decimal? valorRegularCbs;

        /// <summary>
        /// Origem do impostos. Indica se o imposto é relacionado a nfe ou nfce
        /// </summary>
        public string Origem
        {
            get => origem;
            set
            {
                // Ordinal comparison is case sensitive, so changing "nfe" to "NFE" counts as a
                // change and marks Origem dirty. Two nulls compare equal and mark nothing, while
                // null against any string is a change.
                if (string.Equals(Origem, value, StringComparison.Ordinal)) return;
                origem = value;
                // The dirty mark is made only after the field is written and only for a real
                // change, so assigning the same value many times leaves the dirty state as it was.
                ManageDirty(CamposIbsCbs.Origem);
            }
        }

        /// <summary>
        /// Id do registro de origem do imposto.
        /// </summary>
        public int IdOrigem
        {
            get => idOrigem;
            set
            {
                // idOrigem is a plain int that starts at 0. Assigning 0 to a fresh object
                // therefore returns early and marks nothing, while any other first value marks
                // IdOrigem.
                if (idOrigem == value) return;
                idOrigem = value;
                ManageDirty(CamposIbsCbs.IdOrigem);
            }
        }
        #region 2026/01/05 RTC 8817 - Campo - CST do IS
        /// <summary>
        /// Identificador da situação tributária do IS.
        /// </summary>
        public int? IdCstIS
        {
            get => idCstIS;
            set
            {
                // Lifted nullable comparison: null equals null, and null never equals a number.
                // Moving from 5 to null, or from null to 5, marks IdCstIS dirty, while null to
                // null does not.
                if (idCstIS == value) return;
                idCstIS = value;
                ManageDirty(CamposIbsCbs.IdCstIS);
            }
        }
        #endregion

        #region 2026/01/02 RTC 10448 - Campo - Cod Classificação de Tributos IS
        /// <summary>
        /// Identificador da classe tributária do IS.
        /// </summary>
        public int? IdClassTribIS
        {
            get => idClassTribIS;
            set
            {
                // Unlike IdClassTribIBSCBS, this setter clears no cached object, because no class
                // object is loaded for the IS in this class.
                if (idClassTribIS == value) return;
                idClassTribIS = value;
                ManageDirty(CamposIbsCbs.IdClassTribIS);
            }
        }
        #endregion

        #region 2026/01/02 RTC 8817 - Campo - Valor Base de Calculo do IS
        /// <summary>
        /// Valor da base de calculo do IS.
        /// </summary>
        public decimal? ValorBcIs
        {
            get => valorBcIs;
            set
            {
                // Decimal equality ignores scale. Replacing 10.5 with 10.50 returns early here, so
                // the field keeps 10.5 with its old scale and no dirty mark is made.
                if (valorBcIs == value) return;
                valorBcIs = value;
                ManageDirty(CamposIbsCbs.ValorBcIs);
            }
        }
        #endregion

        #region 2026/01/02 RTC 8795 - Campo - Aliquota do IS
        /// <summary>
        /// Aliquota do IS.
        /// </summary>
        public decimal? AliquotaIs
        {
            get => aliquotaIs;
            set
            {
                // The rate is stored as given. Nothing here derives ValorIs from this rate and
                // ValorBcIs, so the amount has to be assigned on its own.
                if (aliquotaIs == value) return;
                aliquotaIs = value;
                ManageDirty(CamposIbsCbs.AliquotaIs);
            }
        }
        #endregion

        #region 2026/01/02 RTC 8795 - Campo - Aliquota específica do IS
        /// <summary>
        /// Aliquota específica do IS.
        /// </summary>
        public decimal? AliquotaIsEspecifica
        {
            get => aliquotaIsEspecifica;
            set
            {
                // Kept apart from AliquotaIs with its own dirty member, so setting one rate never
                // marks the other.
                if (aliquotaIsEspecifica == value) return;
                aliquotaIsEspecifica = value;
                ManageDirty(CamposIbsCbs.AliquotaIsEspecifica);
            }
        }
        #endregion

        #region 2026/01/02 RTC 8817 - Campo - Unidade tributável do IS
        /// <summary>
        /// Unidade tributável do IS.
        /// </summary>
        public string UTribIs
        {
            get => uTribIs;
            set
            {
                // Compares against the field directly, where the Origem setter reads its property.
                // The result is the same, since each getter only returns its field.
                if (string.Equals(uTribIs, value, StringComparison.Ordinal)) return;
                uTribIs = value;
                ManageDirty(CamposIbsCbs.UTribIs);
            }
        }
        #endregion

        #region 2026/01/02 RTC 8817 - Campo - Quantidade tributável do IS
        /// <summary>
        /// Quantidade tributável do IS.
        /// </summary>
        public decimal? QuantidadeTributavelIs
        {
            get => quantidadeTributavel;
            set
            {
                // Reports CamposIbsCbs.QuantidadeTributavelIs, the member named after the property
                // rather than after the backing field quantidadeTributavel.
                if (quantidadeTributavel == value) return;
                quantidadeTributavel = value;
                ManageDirty(CamposIbsCbs.QuantidadeTributavelIs);
            }
        }
        #endregion

        #region 2026/01/02 RTC 8817 - Campo - Valor do IS
        /// <summary>
        /// Valor do IS.
        /// </summary>
        public decimal? ValorIs
        {
            get => valorIs;
            set
            {
                // ValorIs is taken as supplied, whether or not it agrees with ValorBcIs,
                // AliquotaIs, AliquotaIsEspecifica or QuantidadeTributavelIs.
                if (valorIs == value) return;
                valorIs = value;
                ManageDirty(CamposIbsCbs.ValorIs);
            }
        }
        #endregion

        /// <summary>
        /// Identificador da situação tributária do IBSCBS.
        /// </summary>
        public int? IdCstIBSCBS
        {
            get => idCstIBSCBS;
            set
            {
                // An unchanged id returns here, which keeps an already loaded SituacaoTributaria
                // cached and avoids a new repository query.
                if (idCstIBSCBS == value) return;
                idCstIBSCBS = value;
                // Two members are marked, the situation object and its id, so anything that
                // inspects the dirty state sees both as changed together.
                ManageDirty(CamposIbsCbs.SituacaoTributaria);
                ManageDirty(CamposIbsCbs.IdCstIBSCBS);
                // Clearing the cache after the new id is stored makes the next SituacaoTributaria
                // read query the repository with that id. Without this step the getter would keep
                // returning the object for the previous id.
                situacaoTributaria = null;
            }
        }

        /// <summary>
        /// Identificador da classe tributária do IBSCBS.
        /// </summary>
        public int? IdClassTribIBSCBS
        {
            get => idClassTribIBSCBS;
            set
            {
                // Same rule as IdCstIBSCBS: an equal value, including null to null, keeps the
                // cached ClasseTributaria.
                if (idClassTribIBSCBS == value) return;
                idClassTribIBSCBS = value;
                // Marks the class object and its id together, mirroring the situation setter.
                ManageDirty(CamposIbsCbs.ClasseTributaria);
                ManageDirty(CamposIbsCbs.IdClassTribIBSCBS);
                // Forces the ClasseTributaria getter to reload by the new id, or to return null if
                // the id became null.
                classeTributaria = null;
            }
        }

        /// <summary>
        /// Valor da base de calculo do IBSCBS.
        /// </summary>
        public decimal? ValorBcIbsCbs
        {
            get => valorBcIbsCbs;
            set
            {
                // One base shared by the state IBS, the municipal IBS and the CBS groups. Nothing
                // in this class multiplies it by their rates.
                if (valorBcIbsCbs == value) return;
                valorBcIbsCbs = value;
                ManageDirty(CamposIbsCbs.ValorBcIbsCbs);
            }
        }

        /// <summary>
        /// Aliquota do IBS estadual.
        /// </summary>
        public decimal? AliquotaIbsUf
        {
            get => aliquotaIbsUf;
            set
            {
                // The rate is stored as received. No range check is applied, so any decimal value,
                // negative included, is accepted and marked.
                if (aliquotaIbsUf == value) return;
                aliquotaIbsUf = value;
                ManageDirty(CamposIbsCbs.AliquotaIbsUf);
            }
        }

        /// <summary>
        /// Percentual do diferimento do IBS estadual.
        /// </summary>
        public decimal? PercDiferimentoIbsUf
        {
            get => percDiferimentoIbsUf;
            set
            {
                if (percDiferimentoIbsUf == value) return;
                percDiferimentoIbsUf = value;
                ManageDirty(CamposIbsCbs.PercDiferimentoIbsUf);
            }
        }

        /// <summary>
        /// Montante do diferimento do IBS estadual.
        /// </summary>
        public decimal? ValorDiferimentoIbsUf
        {
            get => vlrDiferimentoIbsUf;
            set
            {
                // This amount is kept independently of PercDiferimentoIbsUf. Changing the
                // percentage neither recomputes nor marks this amount.
                if (vlrDiferimentoIbsUf == value) return;
                vlrDiferimentoIbsUf = value;
                ManageDirty(CamposIbsCbs.ValorDiferimentoIbsUf);
            }
        }

        /// <summary>
        /// Montante da devolução do IBS estadual.
        /// </summary>
        public decimal? ValorDevolucaoTributoIbsUf
        {
            get => valorDevolucaoTributoIbsUf;
            set
            {
                // Refund amount for the state IBS, held separately from ValorIbsUf and never
                // subtracted from it here.
                if (valorDevolucaoTributoIbsUf == value) return;
                valorDevolucaoTributoIbsUf = value;
                ManageDirty(CamposIbsCbs.ValorDevolucaoTributoIbsUf);
            }
        }

        /// <summary>
        /// Percentual da redução da alíquota do IBS estadual.
        /// </summary>
        public decimal? PercReducaoAliquotaIbsUf
        {
            get => percReducaoAliquotaIbsUf;
            set
            {
                // The reduction percentage is only stored. AliquotaEfetivaIbsUf is not adjusted
                // when this value changes.
                if (percReducaoAliquotaIbsUf == value) return;
                percReducaoAliquotaIbsUf = value;
                ManageDirty(CamposIbsCbs.PercReducaoAliquotaIbsUf);
            }
        }

        /// <summary>
        /// Alíquota efetiva do IBS estadual.
        /// </summary>
        public decimal? AliquotaEfetivaIbsUf
        {
            get => aliquotaEfetivaIbsUf;
            set
            {
                // The effective rate is stored as supplied, not derived from AliquotaIbsUf and
                // PercReducaoAliquotaIbsUf, so both the reduction and its result have to be set.
                if (aliquotaEfetivaIbsUf == value) return;
                aliquotaEfetivaIbsUf = value;
                ManageDirty(CamposIbsCbs.AliquotaEfetivaIbsUf);
            }
        }

        /// <summary>
        /// Valor do IBS estadual.
        /// </summary>
        public decimal? ValorIbsUf
        {
            get => valorIbsUf;
            set
            {
                // The state IBS amount is held as given, without being checked against
                // ValorBcIbsCbs and the state rates.
                if (valorIbsUf == value) return;
                valorIbsUf = value;
                ManageDirty(CamposIbsCbs.ValorIbsUf);
            }
        }

        /// <summary>
        /// Alíquota do IBS municipal.
        /// </summary>
        public decimal? AliquotaIbsMunicipio
        {
            get => aliquotaIbsMunicipio;
            set
            {
                // The municipal group repeats the state pattern, but each property reports its own
                // CamposIbsCbs member, so state and municipal changes are marked independently.
                if (aliquotaIbsMunicipio == value) return;
                aliquotaIbsMunicipio = value;
                ManageDirty(CamposIbsCbs.AliquotaIbsMunicipio);
            }
        }

        /// <summary>
        /// Percentual do diferimento do IBS municipal.
        /// </summary>
        public decimal? PercDiferimentoIbsMunicipio
        {
            get => percDiferimentoIbsMunicipio;
            set
            {
                if (percDiferimentoIbsMunicipio == value) return;
                percDiferimentoIbsMunicipio = value;
                ManageDirty(CamposIbsCbs.PercDiferimentoIbsMunicipio);
            }
        }

        /// <summary>
        /// Montante do diferimento do IBS municipal.
        /// </summary>
        public decimal? ValorDiferimentoIbsMunicipio
        {
            get => vlrDiferimentoIbsMunicipio;
            set
            {
                // As on the state side, the deferral amount does not follow
                // PercDiferimentoIbsMunicipio automatically.
                if (vlrDiferimentoIbsMunicipio == value) return;
                vlrDiferimentoIbsMunicipio = value;
                ManageDirty(CamposIbsCbs.ValorDiferimentoIbsMunicipio);
            }
        }

        /// <summary>
        /// Montante da devolução do IBS municipal.
        /// </summary>
        public decimal? ValorDevolucaoTributoIbsMunicipio
        {
            get => valorDevolucaoTributoIbsMunicipio;
            set
            {
                if (valorDevolucaoTributoIbsMunicipio == value) return;
                valorDevolucaoTributoIbsMunicipio = value;
                ManageDirty(CamposIbsCbs.ValorDevolucaoTributoIbsMunicipio);
            }
        }

        /// <summary>
        /// Percentual da redução da alíquota do IBS municipal.
        /// </summary>
        public decimal? PercReducaoAliquotaIbsMunicipio
        {
            get => percReducaoAliquotaIbsMunicipio;
            set
            {
                if (percReducaoAliquotaIbsMunicipio == value) return;
                percReducaoAliquotaIbsMunicipio = value;
                ManageDirty(CamposIbsCbs.PercReducaoAliquotaIbsMunicipio);
            }
        }

        /// <summary>
        /// Alíquota efetiva do IBS municipal.
        /// </summary>
        public decimal? AliquotaEfetivaIbsMunicipio
        {
            get => aliquotaEfetivaIbsMunicipio;
            set
            {
                // The effective municipal rate is stored as given, independently of
                // AliquotaIbsMunicipio and PercReducaoAliquotaIbsMunicipio.
                if (aliquotaEfetivaIbsMunicipio == value) return;
                aliquotaEfetivaIbsMunicipio = value;
                ManageDirty(CamposIbsCbs.AliquotaEfetivaIbsMunicipio);
            }
        }

        /// <summary>
        /// Valor do IBS municipal.
        /// </summary>
        public decimal? ValorIbsMunicipio
        {
            get => valorIbsMunicipio;
            set
            {
                if (valorIbsMunicipio == value) return;
                valorIbsMunicipio = value;
                ManageDirty(CamposIbsCbs.ValorIbsMunicipio);
            }
        }

        /// <summary>
        /// Valor do IBS.
        /// </summary>
        public decimal? ValorIbs
        {
            get => valorIbs;
            set
            {
                // Stored as supplied, not summed from ValorIbsUf and ValorIbsMunicipio. Keeping
                // the total in line with the two parts is up to the caller; for example, with 3.00
                // and 1.00 set, this still holds whatever was last assigned.
                if (valorIbs == value) return;
                valorIbs = value;
                ManageDirty(CamposIbsCbs.ValorIbs);
            }
        }

        /// <summary>
        /// Alíquota da CBS.
        /// </summary>
        public decimal? AliquotaCbs
        {
            get => aliquotaCbs;
            set
            {
                // The CBS group has the same shape as each IBS group and shares only the base
                // ValorBcIbsCbs with them.
                if (aliquotaCbs == value) return;
                aliquotaCbs = value;
                ManageDirty(CamposIbsCbs.AliquotaCbs);
            }
        }

        /// <summary>
        /// Percentual do diferimento da CBS.
        /// </summary>
        public decimal? PercDiferimentoCbs
        {
            get => percDiferimentoCbs;
            set
            {
                if (percDiferimentoCbs == value) return;
                percDiferimentoCbs = value;
                ManageDirty(CamposIbsCbs.PercDiferimentoCbs);
            }
        }

        /// <summary>
        /// Montante do diferimento da CBS.
        /// </summary>
        public decimal? ValorDiferimentoCbs
        {
            get => vlrDiferimentoCbs;
            set
            {
                if (vlrDiferimentoCbs == value) return;
                vlrDiferimentoCbs = value;
                ManageDirty(CamposIbsCbs.ValorDiferimentoCbs);
            }
        }

        /// <summary>
        /// Montante da devolução da CBS.
        /// </summary>
        public decimal? ValorDevolucaoTributoCbs
        {
            get => valorDevolucaoTributoCbs;
            set
            {
                if (valorDevolucaoTributoCbs == value) return;
                valorDevolucaoTributoCbs = value;
                ManageDirty(CamposIbsCbs.ValorDevolucaoTributoCbs);
            }
        }

        /// <summary>
        /// Percentual da redução da alíquota da CBS.
        /// </summary>
        public decimal? PercReducaoAliquotaCbs
        {
            get => percReducaoAliquotaCbs;
            set
            {
                if (percReducaoAliquotaCbs == value) return;
                percReducaoAliquotaCbs = value;
                ManageDirty(CamposIbsCbs.PercReducaoAliquotaCbs);
            }
        }

        /// <summary>
        /// Alíquota efetiva da CBS.
        /// </summary>
        public decimal? AliquotaEfetivaCbs
        {
            get => aliquotaEfetivaCbs;
            set
            {
                // The effective CBS rate is stored as given, independently of AliquotaCbs and
                // PercReducaoAliquotaCbs.
                if (aliquotaEfetivaCbs == value) return;
                aliquotaEfetivaCbs = value;
                ManageDirty(CamposIbsCbs.AliquotaEfetivaCbs);
            }
        }

        /// <summary>
        /// Valor da CBS.
        /// </summary>
        public decimal? ValorCbs
        {
            get => valorCbs;
            set
            {
                // The CBS amount is kept apart from ValorIbs. No combined IBS and CBS total is
                // held in this class.
                if (valorCbs == value) return;
                valorCbs = value;
                ManageDirty(CamposIbsCbs.ValorCbs);
            }
        }

        /// <summary>
        /// Operação de crédito presumido.
        /// </summary>
        public string CodigoCredPresOper
        {
            get => codigoCredPresOper;
            set
            {
                // The credit code is text compared ordinally, so codes that differ only in letter
                // case count as different.
                if (string.Equals(codigoCredPresOper, value, StringComparison.Ordinal)) return;
                codigoCredPresOper = value;
                ManageDirty(CamposIbsCbs.CodigoCredPresOper);
            }
        }

        /// <summary>
        /// Valor da Base de Calculo do Crédito Presumido por Operação.
        /// </summary>
        public decimal? ValorBcCredPresOper
        {
            get => vlrBcCredPresOper;
            set
            {
                // A single base for both presumed credits, IBS and CBS. Each credit then has its
                // own percentage.
                if (vlrBcCredPresOper == value) return;
                vlrBcCredPresOper = value;
                ManageDirty(CamposIbsCbs.ValorBcCredPresOper);
            }
        }

        /// <summary>
        /// Percentagem do Crédito Presumido do IBS.
        /// </summary>
        public decimal? PercCredPresIbs
        {
            get => percCredPresIbs;
            set
            {
                if (percCredPresIbs == value) return;
                percCredPresIbs = value;
                ManageDirty(CamposIbsCbs.PercCredPresIbs);
            }
        }

        /// <summary>
        /// Valor do Crédito Presumido do IBS.
        /// </summary>
        public decimal? ValorCredPresIbs
        {
            get => vlrCredPresIbs;
            set
            {
                // The credit amount is not computed from ValorBcCredPresOper and PercCredPresIbs,
                // so either can change without the other following.
                if (vlrCredPresIbs == value) return;
                vlrCredPresIbs = value;
                ManageDirty(CamposIbsCbs.ValorCredPresIbs);
            }
        }

        /// <summary>
        /// Valor do Crédito Presumido em condição suspensiva do IBS.
        /// </summary>
        public decimal? ValorCredPresCondSusIbs
        {
            get => vlrCredPresCondSusIbs;
            set
            {
                // The suspensive-condition amount is held beside ValorCredPresIbs with its own
                // dirty member, so the two are marked independently.
                if (vlrCredPresCondSusIbs == value) return;
                vlrCredPresCondSusIbs = value;
                ManageDirty(CamposIbsCbs.ValorCredPresCondSusIbs);
            }
        }

        /// <summary>
        /// Percentagem do Crédito Presumido da CBS.
        /// </summary>
        public decimal? PercCredPresCbs
        {
            get => percCredPresCbs;
            set
            {
                if (percCredPresCbs == value) return;
                percCredPresCbs = value;
                ManageDirty(CamposIbsCbs.PercCredPresCbs);
            }
        }

        /// <summary>
        /// Valor do Crédito Presumido da CBS.
        /// </summary>
        public decimal? ValorCredPresCbs
        {
            get => vlrCredPresCbs;
            set
            {
                // Mirrors ValorCredPresIbs for the CBS: stored as given and marked only on a real
                // change.
                if (vlrCredPresCbs == value) return;
                vlrCredPresCbs = value;
                ManageDirty(CamposIbsCbs.ValorCredPresCbs);
            }
        }

        /// <summary>
        /// Valor do Crédito Presumido em condição suspensiva da CBS.
        /// </summary>
        public decimal? ValorCredPresCondSusCbs
        {
            get => vlrCredPresCondSusCbs;
            set
            {
                if (vlrCredPresCondSusCbs == value) return;
                vlrCredPresCondSusCbs = value;
                ManageDirty(CamposIbsCbs.ValorCredPresCondSusCbs);
            }
        }

        /// <summary>
        /// Quantidade de unidade tributável na monofasia própria.
        /// </summary>
        public decimal? QBcMonofasia
        {
            get => qBcMonofasia;
            set
            {
                // A quantity of taxable units, not a money amount. With the ad rem rates below it
                // describes a per-unit charge, but no product of quantity and rate is taken here.
                if (qBcMonofasia == value) return;
                qBcMonofasia = value;
                ManageDirty(CamposIbsCbs.QBcMonofasia);
            }
        }

        /// <summary>
        /// Alíquota específica, em reais, por unidade de medida do IBS em monofasia própria (sujeita à alíquota de ad rem).
        /// </summary>
        public decimal? AliquotaAdRemIbs
        {
            get => aliquotaAdRemIbs;
            set
            {
                // A per-unit rate rather than a percentage, so it is not comparable with
                // AliquotaIbsUf or AliquotaIbsMunicipio.
                if (aliquotaAdRemIbs == value) return;
                aliquotaAdRemIbs = value;
                ManageDirty(CamposIbsCbs.AliquotaAdRemIbs);
            }
        }

        /// <summary>
        /// Alíquota específica, em reais, por unidade de medida do CBS em monofasia própria (sujeita à alíquota de ad rem).
        /// </summary>
        public decimal? AliquotaAdRemCbs
        {
            get => aliquotaAdRemCbs;
            set
            {
                if (aliquotaAdRemCbs == value) return;
                aliquotaAdRemCbs = value;
                ManageDirty(CamposIbsCbs.AliquotaAdRemCbs);
            }
        }

        /// <summary>
        /// Valor do IBS relativo à operação com tributação monofásica na Distribuição.
        /// </summary>
        public decimal? ValorIbsMonofasico
        {
            get => valorIbsMonofasico;
            set
            {
                // The own monophasic IBS amount is stored as supplied, not derived from
                // QBcMonofasia and AliquotaAdRemIbs.
                if (valorIbsMonofasico == value) return;
                valorIbsMonofasico = value;
                ManageDirty(CamposIbsCbs.ValorIbsMonofasico);
            }
        }

        /// <summary>
        /// Valor, em reais, do CBS relativo à operação com tributação monofásica na distribuição.
        /// </summary>
        public decimal? ValorCbsMonofasica
        {
            get => valorCbsMonofasica;
            set
            {
                if (valorCbsMonofasica == value) return;
                valorCbsMonofasica = value;
                ManageDirty(CamposIbsCbs.ValorCbsMonofasica);
            }
        }

        /// <summary>
        /// Quantidade de unidade tributável na monofasia própria sujeita à retenção.
        /// </summary>
        public decimal? QBcMonofasiaRetencao
        {
            get => qBcMonofasiaRetencao;
            set
            {
                // Quantity for the retention group, held separately from QBcMonofasia and
                // QBcMonofasiaRetida so that the three monophasic groups never share a value.
                if (qBcMonofasiaRetencao == value) return;
                qBcMonofasiaRetencao = value;
                ManageDirty(CamposIbsCbs.QBcMonofasiaRetencao);
            }
        }

        /// <summary>
        /// Alíquota específica, em reais, por unidade de medida do IBS em monofasia própria e retida anteriormente(sujeita à alíquota de ad rem).
        /// </summary>
        public decimal? AliquotaAdRemIbsRetencao
        {
            get => aliquotaAdRemIbsRetencao;
            set
            {
                if (aliquotaAdRemIbsRetencao == value) return;
                aliquotaAdRemIbsRetencao = value;
                ManageDirty(CamposIbsCbs.AliquotaAdRemIbsRetencao);
            }
        }

        /// <summary>
        /// Valor do IBS relativo à operação com tributação monofásica na distribuição retido anteriormente.
        /// </summary>
        public decimal? ValorIbsMonofasicoRetencao
        {
            get => valorIbsMonofasicoRetencao;
            set
            {
                // The retention IBS amount is kept on its own and is not added to
                // ValorIbsMonofasico or to the item total.
                if (valorIbsMonofasicoRetencao == value) return;
                valorIbsMonofasicoRetencao = value;
                ManageDirty(CamposIbsCbs.ValorIbsMonofasicoRetencao);
            }
        }

        /// <summary>
        /// Alíquota específica, em reais, por unidade de medida do CBS em monofasia própria sujeita a retenção (sujeita à alíquota de ad rem).
        /// </summary>
        public decimal? AliquotaAdRemCbsRetencao
        {
            get => aliquotaAdRemCbsRetencao;
            set
            {
                if (aliquotaAdRemCbsRetencao == value) return;
                aliquotaAdRemCbsRetencao = value;
                ManageDirty(CamposIbsCbs.AliquotaAdRemCbsRetencao);
            }
        }

        /// <summary>
        /// Valor, em reais, do CBS relativo à operação com tributação monofásica sujeita a retenção na Distribuição.
        /// </summary>
        public decimal? ValorCbsMonofasicaRetencao
        {
            get => valorCbsMonofasicaRetencao;
            set
            {
                if (valorCbsMonofasicaRetencao == value) return;
                valorCbsMonofasicaRetencao = value;
                ManageDirty(CamposIbsCbs.ValorCbsMonofasicaRetencao);
            }
        }

        /// <summary>
        /// Quantidade de unidade tributável na monofasia própria retida anteriormente.
        /// </summary>
        public decimal? QBcMonofasiaRetida
        {
            get => qBcMonofasiaRetida;
            set
            {
                // Quantity for the group retained earlier, the third of the quantity fields. Each
                // one has its own dirty member.
                if (qBcMonofasiaRetida == value) return;
                qBcMonofasiaRetida = value;
                ManageDirty(CamposIbsCbs.QBcMonofasiaRetida);
            }
        }

        /// <summary>
        /// Alíquota específica, em reais, por unidade de medida do IBS em monofasia própria e retida anteriormente(sujeita à alíquota de ad rem).
        /// </summary>
        public decimal? AliquotaAdRemIbsRetida
        {
            get => aliquotaAdRemIbsRetida;
            set
            {
                if (aliquotaAdRemIbsRetida == value) return;
                aliquotaAdRemIbsRetida = value;
                ManageDirty(CamposIbsCbs.AliquotaAdRemIbsRetida);
            }
        }

        /// <summary>
        /// Valor do IBS relativo à operação com tributação monofásica na Distribuição retido anteriormente.
        /// </summary>
        public decimal? ValorIbsMonofasicoRetido
        {
            get => valorIbsMonofasicoRetido;
            set
            {
                // The earlier-retained IBS amount is stored as received. It has no link in code to
                // ValorIbsMonofasicoRetencao.
                if (valorIbsMonofasicoRetido == value) return;
                valorIbsMonofasicoRetido = value;
                ManageDirty(CamposIbsCbs.ValorIbsMonofasicoRetido);
            }
        }

        /// <summary>
        /// Alíquota específica, em reais, por unidade de medida do CBS em monofasia própria e retida anteriormente (sujeita à alíquota de ad rem).
        /// </summary>
        public decimal? AliquotaAdRemCbsRetida
        {
            get => aliquotaAdRemCbsRetida;
            set
            {
                if (aliquotaAdRemCbsRetida == value) return;
                aliquotaAdRemCbsRetida = value;
                ManageDirty(CamposIbsCbs.AliquotaAdRemCbsRetida);
            }
        }

        /// <summary>
        /// Valor, em reais, do CBS relativo à operação com tributação monofásica unidade de medida na Distribuição retido anteriormente.
        /// </summary>
        public decimal? ValorCbsMonofasicaRetida
        {
            get => valorCbsMonofasicaRetida;
            set
            {
                if (valorCbsMonofasicaRetida == value) return;
                valorCbsMonofasicaRetida = value;
                ManageDirty(CamposIbsCbs.ValorCbsMonofasicaRetida);
            }
        }

        /// <summary>
        /// Percentual de diferimento do IBS na monofasia.
        /// </summary>
        public decimal? PercDiferimentoIbsMonofasia
        {
            get => percDiferimentoIbsMonofasia;
            set
            {
                // Deferral percentage for the monophasic IBS, separate from PercDiferimentoIbsUf
                // and PercDiferimentoIbsMunicipio of the general regime.
                if (percDiferimentoIbsMonofasia == value) return;
                percDiferimentoIbsMonofasia = value;
                ManageDirty(CamposIbsCbs.PercDiferimentoIbsMonofasia);
            }
        }

        /// <summary>
        /// Valor do IBS no item diferido da monofasia(operação com tributação monofásica na Distribuição diferida).
        /// </summary>
        public decimal? ValorIbsMonofasicoDiferido
        {
            get => valorIbsMonofasicoDiferido;
            set
            {
                // The deferred amount is held as given. It is not computed from
                // PercDiferimentoIbsMonofasia or ValorIbsMonofasico.
                if (valorIbsMonofasicoDiferido == value) return;
                valorIbsMonofasicoDiferido = value;
                ManageDirty(CamposIbsCbs.ValorIbsMonofasicoDiferido);
            }
        }

        /// <summary>
        /// Percentual de diferimento do CBS na monofasia.
        /// </summary>
        public decimal? PercDiferimentoCbsMonofasia
        {
            get => percDiferimentoCbsMonofasia;
            set
            {
                if (percDiferimentoCbsMonofasia == value) return;
                percDiferimentoCbsMonofasia = value;
                ManageDirty(CamposIbsCbs.PercDiferimentoCbsMonofasia);
            }
        }

        /// <summary>
        /// Valor da CBS no item diferido da monofasia(operação com tributação monofásica na Distribuição diferida).
        /// </summary>
        public decimal? ValorCbsMonofasicaDiferida
        {
            get => valorCbsMonofasicaDiferida;
            set
            {
                if (valorCbsMonofasicaDiferida == value) return;
                valorCbsMonofasicaDiferida = value;
                ManageDirty(CamposIbsCbs.ValorCbsMonofasicaDiferida);
            }
        }

        /// <summary>
        /// Total do IBS relativo à operação com tributação monofásica na Distribuição de todo item.
        /// </summary>
        public decimal? ValorTotalIbsMonofasicoItem
        {
            get => valorTotalIbsMonofasicoItem;
            set
            {
                // The per-item total is taken as supplied, not summed from the own, retention,
                // retained and deferred IBS amounts.
                if (valorTotalIbsMonofasicoItem == value) return;
                valorTotalIbsMonofasicoItem = value;
                ManageDirty(CamposIbsCbs.ValorTotalIbsMonofasicoItem);
            }
        }

        /// <summary>
        /// Valor da CBS relativo à operação com tributação monofásica na Distribuição para todo item.
        /// </summary>
        public decimal? ValorTotalCbsMonofasicaItem
        {
            get => valorTotalCbsMonofasicaItem;
            set
            {
                // As with the IBS total, this CBS total is stored and marked only when it differs,
                // with no summation of the CBS sub-group amounts.
                if (valorTotalCbsMonofasicaItem == value) return;
                valorTotalCbsMonofasicaItem = value;
                ManageDirty(CamposIbsCbs.ValorTotalCbsMonofasicaItem);
            }
        }

        /// <summary>
        /// Valor do IBS a ser transferido.
        /// </summary>
        public decimal? ValorIbsTransferido
        {
            get => valorIbsTransferido;
            set
            {
                // The transfer amount for IBS is independent of every other IBS value and has its
                // own dirty member.
                if (valorIbsTransferido == value) return;
                valorIbsTransferido = value;
                ManageDirty(CamposIbsCbs.ValorIbsTransferido);
            }
        }

        /// <summary>
        /// Valor do CBS a ser transferido.
        /// </summary>
        public decimal? ValorCbsTransferido
        {
            get => valorCbsTransferido;
            set
            {
                if (valorCbsTransferido == value) return;
                valorCbsTransferido = value;
                ManageDirty(CamposIbsCbs.ValorCbsTransferido);
            }
        }

        /// <summary>
        /// Número de competência da apuração à qual o crédito se refere.
        /// </summary>
        public string CompetApurCredPresIbsZfm
        {
            get => competApurCredPresIbsZfm;
            set
            {
                // The competence is kept as text, so no date parsing or format check happens here.
                // Comparison is ordinal and case sensitive.
                if (string.Equals(competApurCredPresIbsZfm, value, StringComparison.Ordinal)) return;
                competApurCredPresIbsZfm = value;
                ManageDirty(CamposIbsCbs.CompetApurCredPresIbsZfm);
            }
        }

        /// <summary>
        /// Tipo de crédito presumido do IBS na ZFM.
        /// </summary>
        public string TipoCredPresIbsZfm
        {
            get => tipoCredPresIbsZfm;
            set
            {
                // The credit type is also text compared ordinally, so a change in letter case
                // alone marks the field dirty.
                if (string.Equals(tipoCredPresIbsZfm, value, StringComparison.Ordinal)) return;
                tipoCredPresIbsZfm = value;
                ManageDirty(CamposIbsCbs.TipoCredPresIbsZfm);
            }
        }

        /// <summary>
        /// Valor do crédito presumido do IBS na ZFM.
        /// </summary>
        public decimal? ValorCredPresIbsZfm
        {
            get => valorCredPresIbsZfm;
            set
            {
                // The ZFM credit amount is stored as supplied, separate from the presumed credits
                // per operation.
                if (valorCredPresIbsZfm == value) return;
                valorCredPresIbsZfm = value;
                ManageDirty(CamposIbsCbs.ValorCredPresIbsZfm);
            }
        }

        /// <summary>
        /// Identificador da situação tributária do regime regular do IBSCBS.
        /// </summary>
        public int? IdCstRegularIbsCbs
        {
            get => idCstRegularIbsCbs;
            set
            {
                // Regular-regime situation id. It follows the same rule as IdCstIBSCBS but drives
                // its own cache, so the general and regular situations never share a loaded
                // object.
                if (idCstRegularIbsCbs == value) return;
                idCstRegularIbsCbs = value;
                // Marks the regular situation object and its id together, in the same way as the
                // general-regime setter.
                ManageDirty(CamposIbsCbs.SituacaoTributariaRegular);
                ManageDirty(CamposIbsCbs.IdCstRegularIbsCbs);
                // Makes the next SituacaoTributariaRegular read query the repository with the new
                // id, or return null if the id is now null.
                situacaoTributariaRegular = null;
            }
        }

        /// <summary>
        /// Identificador da classe tributária do regime regular do IBSCBS.
        /// </summary>
        public int? IdClassTribRegularIbsCbs
        {
            get => idClassTribRegularIbsCbs;
            set
            {
                // Regular-regime class id, paired with the classeTributariaRegular cache in the
                // same way as the general class id.
                if (idClassTribRegularIbsCbs == value) return;
                idClassTribRegularIbsCbs = value;
                ManageDirty(CamposIbsCbs.ClasseTributariaRegular);
                ManageDirty(CamposIbsCbs.IdClassTribRegularIbsCbs);
                // Resets the regular class cache so ClasseTributariaRegular reloads by the new id
                // on its next read.
                classeTributariaRegular = null;
            }
        }

        /// <summary>
        /// Valor da alíquota do IBS estadual do regime regular.
        /// </summary>
        public decimal? AliquotaRegularIbsUf
        {
            get => aliquotaRegularIbsUf;
            set
            {
                // Regular rates and amounts live beside the general-regime ones. Changing
                // AliquotaIbsUf leaves this value and its dirty state untouched.
                if (aliquotaRegularIbsUf == value) return;
                aliquotaRegularIbsUf = value;
                ManageDirty(CamposIbsCbs.AliquotaRegularIbsUf);
            }
        }

        /// <summary>
        /// Valor do IBS estadual do regime regular.
        /// </summary>
        public decimal? ValorRegularIbsUf
        {
            get => valorRegularIbsUf;
            set
            {
                if (valorRegularIbsUf == value) return;
                valorRegularIbsUf = value;
                ManageDirty(CamposIbsCbs.ValorRegularIbsUf);
            }
        }

        /// <summary>
        /// Valor da alíquota do IBS municipal do regime regular.
        /// </summary>
        public decimal? AliquotaRegularIbsMunicipio
        {
            get => aliquotaRegularIbsMunicipio;
            set
            {
                // The regular municipal rate is stored as given, with no check against
                // AliquotaIbsMunicipio.
                if (aliquotaRegularIbsMunicipio == value) return;
                aliquotaRegularIbsMunicipio = value;
                ManageDirty(CamposIbsCbs.AliquotaRegularIbsMunicipio);
            }
        }

        /// <summary>
        /// Valor do IBS municipal do regime regular.
        /// </summary>
        public decimal? ValorRegularIbsMunicipio
        {
            get => valorRegularIbsMunicipio;
            set
            {
                if (valorRegularIbsMunicipio == value) return;
                valorRegularIbsMunicipio = value;
                ManageDirty(CamposIbsCbs.ValorRegularIbsMunicipio);
            }
        }

        /// <summary>
        /// Valor da alíquota da CBS do regime regular.
        /// </summary>
        public decimal? AliquotaRegularCbs
        {
            get => aliquotaRegularCbs;
            set
            {
                // The regular CBS rate and ValorRegularCbs are independent, so neither is derived
                // from the other here.
                if (aliquotaRegularCbs == value) return;
                aliquotaRegularCbs = value;
                ManageDirty(CamposIbsCbs.AliquotaRegularCbs);
            }
        }

        /// <summary>
        /// Valor da CBS do regime regular.
        /// </summary>
        public decimal? ValorRegularCbs
        {
            get => valorRegularCbs;
            set
            {
                if (valorRegularCbs == value) return;
                valorRegularCbs = value;
                ManageDirty(CamposIbsCbs.ValorRegularCbs);
            }
        }

        /// <summary>
        /// Situação Tributária da Reforma
        /// </summary>
        public SituacaoTributariaBO SituacaoTributaria
        {
            get
            {
                // A loaded object is returned without a repository call. Only the first read after
                // the id is set or changed reaches the repository.
                if (situacaoTributaria != null) return situacaoTributaria;
                // With no id the getter returns null and caches nothing, so the null result costs
                // no query.
                if (!IdCstIBSCBS.HasValue) return null;
                // repositorio must already hold a repository; if it is null, this line throws
                // NullReferenceException. The query uses the general-regime id only.
                situacaoTributaria = repositorio.SituacoesTributarias.ConsultaSituacaoTributaria(IdCstIBSCBS.Value);
                // An id with no matching row is an error rather than a null result. The cache
                // stays null, so every later read queries again and throws again until the id
                // changes.
                if (situacaoTributaria == null) throw new Exception("Situação tributária não encontrada.");
                // The loaded object receives this object's repositorio only when it has none of
                // its own. A repository it already carries is kept.
                situacaoTributaria.Repositorio = situacaoTributaria.Repositorio ?? repositorio;
                return situacaoTributaria;
            }
        }

        /// <summary>
        /// Classe Tributária da Reforma
        /// </summary>
        public ClasseTributariaBO ClasseTributaria
        {
            get
            {
                // Same lazy pattern as SituacaoTributaria: return the cached class, return null
                // with no id, otherwise query once by IdClassTribIBSCBS.
                if (classeTributaria != null) return classeTributaria;
                if (!IdClassTribIBSCBS.HasValue) return null;
                classeTributaria = repositorio.ClassesTributarias.ConsultaClasseTributaria(IdClassTribIBSCBS.Value);
                // A missing class throws and leaves the cache empty, so the next read repeats the
                // query.
                if (classeTributaria == null) throw new Exception("Classe tributária não encontrada.");
                // Only fills the loaded class's Repositorio when it is null, leaving any existing
                // one in place.
                classeTributaria.Repositorio = classeTributaria.Repositorio ?? repositorio;
                return classeTributaria;
            }
        }

        /// <summary>
        /// Situação Tributária do Regime Regular
        /// </summary>
        public SituacaoTributariaBO SituacaoTributariaRegular
        {
            get
            {
                // The regular situation is loaded by IdCstRegularIbsCbs through the same
                // SituacoesTributarias query used for the general one. It is cached separately.
                if (situacaoTributariaRegular != null) return situacaoTributariaRegular;
                if (!IdCstRegularIbsCbs.HasValue) return null;
                situacaoTributariaRegular = repositorio.SituacoesTributarias.ConsultaSituacaoTributaria(IdCstRegularIbsCbs.Value);
                // The message names the regular situation, which tells this failure apart from the
                // general-regime one.
                if (situacaoTributariaRegular == null) throw new Exception("Situação tributária regular não encontrada.");
                situacaoTributariaRegular.Repositorio = situacaoTributariaRegular.Repositorio ?? repositorio;
                return situacaoTributariaRegular;
            }
        }

        /// <summary>
        /// Classe Tributária do Regime Regular
        /// </summary>
        public ClasseTributariaBO ClasseTributariaRegular
        {
            get
            {
                // The regular class follows the same steps as ClasseTributaria but reads
                // IdClassTribRegularIbsCbs and fills classeTributariaRegular.
                if (classeTributariaRegular != null) return classeTributariaRegular;
                if (!IdClassTribRegularIbsCbs.HasValue) return null;
                classeTributariaRegular = repositorio.ClassesTributarias.ConsultaClasseTributaria(IdClassTribRegularIbsCbs.Value);
                // A missing regular class throws with its own message, and the cache stays null
                // for the next attempt.
                if (classeTributariaRegular == null) throw new Exception("Classe tributária regular não encontrada.");
                classeTributariaRegular.Repositorio = classeTributariaRegular.Repositorio ?? repositorio;
                return classeTributariaRegular;
            }
        }

        /// <summary>
        /// Copies every IBS and CBS value of an IbsCbsDTO into this object through the property
        /// setters, so only values that really differ are stored and marked dirty. Each nested
        /// group is read with null-conditional access: when a group is null, every property fed
        /// from it is set to null, clearing any value held before. The DTO itself must not be null,
        /// or the first line throws NullReferenceException.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.IbsCbsIsDTO.IbsCbsDTO ibsCbsDTO)
        {
            // Origem and IdOrigem come from the DTO here, and OrigemChanged can later overwrite
            // IdOrigem from the source object.
            Origem = ibsCbsDTO.Origem;
            // Id is the property inherited from BasicBO, so the equality checks written in this
            // class do not apply to it.
            Id = ibsCbsDTO.Id;
            IdOrigem = ibsCbsDTO.IdOrigem;
            // Only the Id of the DTO's situation is kept. If it differs, the setter drops the
            // cached SituacaoTributaria, and the full object is fetched from the repository on the
            // next read instead of being taken from the DTO. A null situation in the DTO clears
            // the id.
            IdCstIBSCBS = ibsCbsDTO.SituacaoTributaria?.Id;
            // The class follows the same path: its id replaces the old one and resets the cached
            // ClasseTributaria.
            IdClassTribIBSCBS = ibsCbsDTO.ClasseTributaria?.Id;
            // Example: if IbsCbsRegimeGeral is null, this line through ValorCbs and the
            // regular-regime lines at the end all assign null. If only IbsDaUF is null, just the
            // seven state IBS properties become null, while the municipal and CBS ones still take
            // the DTO values.
            ValorBcIbsCbs = ibsCbsDTO.IbsCbsRegimeGeral?.ValorBcIbsCbs;
            AliquotaIbsUf = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDaUF?.Aliquota;
            PercDiferimentoIbsUf = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDaUF?.Diferido?.PercDiferimento;
            ValorDiferimentoIbsUf = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDaUF?.Diferido?.ValorDiferimento;
            ValorDevolucaoTributoIbsUf = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDaUF?.ValorDevolucaoTributo;
            PercReducaoAliquotaIbsUf = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDaUF?.ReducaoDeAliquota?.PercReducaoAliquota;
            AliquotaEfetivaIbsUf = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDaUF?.ReducaoDeAliquota?.AliquotaEfetiva;
            ValorIbsUf = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDaUF?.ValorTributo;
            AliquotaIbsMunicipio = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDoMunicipio?.Aliquota;
            PercDiferimentoIbsMunicipio = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDoMunicipio?.Diferido?.PercDiferimento;
            ValorDiferimentoIbsMunicipio = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDoMunicipio?.Diferido?.ValorDiferimento;
            ValorDevolucaoTributoIbsMunicipio = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDoMunicipio?.ValorDevolucaoTributo;
            PercReducaoAliquotaIbsMunicipio = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDoMunicipio?.ReducaoDeAliquota?.PercReducaoAliquota;
            AliquotaEfetivaIbsMunicipio = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDoMunicipio?.ReducaoDeAliquota?.AliquotaEfetiva;
            ValorIbsMunicipio = ibsCbsDTO.IbsCbsRegimeGeral?.IbsDoMunicipio?.ValorTributo;
            // ValorIbs comes from the regime group itself, not from IbsDaUF or IbsDoMunicipio, so
            // it survives a missing sub-group.
            ValorIbs = ibsCbsDTO.IbsCbsRegimeGeral?.ValorIbs;
            AliquotaCbs = ibsCbsDTO.IbsCbsRegimeGeral?.Cbs?.Aliquota;
            PercDiferimentoCbs = ibsCbsDTO.IbsCbsRegimeGeral?.Cbs?.Diferido?.PercDiferimento;
            ValorDiferimentoCbs = ibsCbsDTO.IbsCbsRegimeGeral?.Cbs?.Diferido?.ValorDiferimento;
            ValorDevolucaoTributoCbs = ibsCbsDTO.IbsCbsRegimeGeral?.Cbs?.ValorDevolucaoTributo;
            PercReducaoAliquotaCbs = ibsCbsDTO.IbsCbsRegimeGeral?.Cbs?.ReducaoDeAliquota?.PercReducaoAliquota;
            AliquotaEfetivaCbs = ibsCbsDTO.IbsCbsRegimeGeral?.Cbs?.ReducaoDeAliquota?.AliquotaEfetiva;
            ValorCbs = ibsCbsDTO.IbsCbsRegimeGeral?.Cbs?.ValorTributo;
            // The presumed credit group maps a code and a base, then an IBS and a CBS sub-group. A
            // null sub-group clears only its own three properties.
            CodigoCredPresOper = ibsCbsDTO.CreditoPresumidoOperacao?.Codigo;
            ValorBcCredPresOper = ibsCbsDTO.CreditoPresumidoOperacao?.ValorBaseDeCalculo;
            PercCredPresIbs = ibsCbsDTO.CreditoPresumidoOperacao?.CreditoPresumidoIbs?.PercentagemCredito;
            ValorCredPresIbs = ibsCbsDTO.CreditoPresumidoOperacao?.CreditoPresumidoIbs?.ValorCredito;
            ValorCredPresCondSusIbs = ibsCbsDTO.CreditoPresumidoOperacao?.CreditoPresumidoIbs?.ValorCreditoCondicaoSuspensiva;
            PercCredPresCbs = ibsCbsDTO.CreditoPresumidoOperacao?.CreditoPresumidoCbs?.PercentagemCredito;
            ValorCredPresCbs = ibsCbsDTO.CreditoPresumidoOperacao?.CreditoPresumidoCbs?.ValorCredito;
            ValorCredPresCondSusCbs = ibsCbsDTO.CreditoPresumidoOperacao?.CreditoPresumidoCbs?.ValorCreditoCondicaoSuspensiva;
            // Each monophasic sub-group maps its QuantidadeTributada, AliquotaIbs, AliquotaCbs,
            // ValorIbs and ValorCbs onto the matching quantity, ad rem rate and amount properties.
            QBcMonofasia = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoPadrao?.QuantidadeTributada;
            AliquotaAdRemIbs = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoPadrao?.AliquotaIbs;
            AliquotaAdRemCbs = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoPadrao?.AliquotaCbs;
            ValorIbsMonofasico = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoPadrao?.ValorIbs;
            ValorCbsMonofasica = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoPadrao?.ValorCbs;
            // The group subject to retention fills the Retencao properties, kept apart from the
            // own group above.
            QBcMonofasiaRetencao = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoSujeitoARetencao?.QuantidadeTributada;
            AliquotaAdRemIbsRetencao = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoSujeitoARetencao?.AliquotaIbs;
            ValorIbsMonofasicoRetencao = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoSujeitoARetencao?.ValorIbs;
            AliquotaAdRemCbsRetencao = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoSujeitoARetencao?.AliquotaCbs;
            ValorCbsMonofasicaRetencao = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoSujeitoARetencao?.ValorCbs;
            // The group retained earlier fills the Retida and Retido properties, the third
            // independent set.
            QBcMonofasiaRetida = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoRetidoAnteriormente?.QuantidadeTributada;
            AliquotaAdRemIbsRetida = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoRetidoAnteriormente?.AliquotaIbs;
            ValorIbsMonofasicoRetido = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoRetidoAnteriormente?.ValorIbs;
            AliquotaAdRemCbsRetida = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoRetidoAnteriormente?.AliquotaCbs;
            ValorCbsMonofasicaRetida = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoRetidoAnteriormente?.ValorCbs;
            PercDiferimentoIbsMonofasia = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoDiferido?.AliquotaIbs;
            ValorIbsMonofasicoDiferido = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoDiferido?.ValorIbs;
            PercDiferimentoCbsMonofasia = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoDiferido?.AliquotaCbs;
            ValorCbsMonofasicaDiferida = ibsCbsDTO.IbsCbsMonofasico?.IbsCbsMonofasicoDiferido?.ValorCbs;
            // Totals are read from IbsCbsMonofasico itself, so they become null only when that
            // group or its totals are null. They are never summed from the sub-groups.
            ValorTotalIbsMonofasicoItem = ibsCbsDTO.IbsCbsMonofasico?.TotalIbsMonofasico;
            ValorTotalCbsMonofasicaItem = ibsCbsDTO.IbsCbsMonofasico?.TotalCbsMonofasico;
            // Transfer amounts come from TransferenciaDeCredito. A null group clears both of them.
            ValorIbsTransferido = ibsCbsDTO.TransferenciaDeCredito?.ValorIbs;
            ValorCbsTransferido = ibsCbsDTO.TransferenciaDeCredito?.ValorCbs;
            // The ZFM credit maps its competence, type and amount. The two strings are compared
            // ordinally by their setters.
            CompetApurCredPresIbsZfm = ibsCbsDTO.CreditoPresumidoIbsZfm?.CompetenciaApuracao;
            TipoCredPresIbsZfm = ibsCbsDTO.CreditoPresumidoIbsZfm?.Tipo;
            ValorCredPresIbsZfm = ibsCbsDTO.CreditoPresumidoIbsZfm?.Valor;
            // The regular ids arrive as plain ids inside TributacaoRegular rather than as nested
            // objects like the general ones. Their setters reset the cached regular objects in the
            // same way.
            IdCstRegularIbsCbs = ibsCbsDTO.IbsCbsRegimeGeral?.TributacaoRegular?.IdSituacaoTributaria;
            IdClassTribRegularIbsCbs = ibsCbsDTO.IbsCbsRegimeGeral?.TributacaoRegular?.IdClasseTributaria;
            AliquotaRegularIbsUf = ibsCbsDTO.IbsCbsRegimeGeral?.TributacaoRegular?.AliquotaIbsUf;
            ValorRegularIbsUf = ibsCbsDTO.IbsCbsRegimeGeral?.TributacaoRegular?.ValorIbsUf;
            AliquotaRegularIbsMunicipio = ibsCbsDTO.IbsCbsRegimeGeral?.TributacaoRegular?.AliquotaIbsMunicipio;
            ValorRegularIbsMunicipio = ibsCbsDTO.IbsCbsRegimeGeral?.TributacaoRegular?.ValorIbsMunicipio;
            AliquotaRegularCbs = ibsCbsDTO.IbsCbsRegimeGeral?.TributacaoRegular?.AliquotaCbs;
            ValorRegularCbs = ibsCbsDTO.IbsCbsRegimeGeral?.TributacaoRegular?.ValorCbs;
        }

        /// <summary>
        /// Handler for PropertyChanged of the source object, read through reflection so that any
        /// sender with an Id property whose value unboxes to int can act as the source. The Id case
        /// copies the new Id, the Repositorio case copies the sender's repository into repositorio,
        /// and every notification then copies Id into IdOrigem again.
        /// </summary>
        public void OrigemChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any exception inside is caught and dropped with no message. Examples are a null
            // sender, a sender without an Id property (GetProperty returns null), or an Id that is
            // null or does not unbox to int. In those cases IdOrigem keeps its old value.
            try
            {
                // PropertyName is matched case sensitively against "Id" and "Repositorio". Any
                // other name, null included, matches no case and falls through to the refresh
                // below.
                switch (e.PropertyName)
                {
                    case "Id":
                        // Example: the sender's Id changes from 0 to 42, so IdOrigem becomes 42
                        // and is marked dirty through its setter.
                        IdOrigem = (int)sender.GetType().GetProperty("Id").GetValue(sender);
                        break;
                    case "Repositorio":
                        // Casting a null value yields null, so a sender that clears its repository
                        // also clears repositorio here. A value of another type throws, and the
                        // catch drops it before IdOrigem is refreshed.
                        repositorio = (IRepositorio)sender.GetType().GetProperty("Repositorio").GetValue(sender);
                        break;
                }

                // Runs for every notification, so in the Id case it writes the same value twice,
                // and the second write returns early in the setter. For Repositorio or any other
                // property name, it refreshes IdOrigem from the sender.
                IdOrigem = (int)sender.GetType().GetProperty("Id").GetValue(sender);
            }
            catch { }
        }
    }
}
