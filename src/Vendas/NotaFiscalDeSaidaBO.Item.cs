/*
 * Extends the nested invoice-item business object with tax fields (ICMS, PIS, COFINS, IPI, IS),
 * values derived from them, and related objects loaded on demand. Setters share one pattern:
 * compare with the current value, store it, then call Evt for that property and for any derived
 * property that reads it. Lookup properties query repositorio on first access, keep the result in
 * a private field, and pass their own repository on to the loaded object when it has none.
 * MovimentoDeEstoque and ItemDeConfirmacaoDeEntrega read through Nota, so Nota must be assigned
 * before either is read.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.Estoques;
using System;
using Domain.ContabilidadeGerencial;

namespace Domain.Vendas
{

    public partial class NotaFiscalDeSaidaBO : BasicBO
    {

        #region NESTED CLASSES
        public partial class Item : BasicBO
        {

            /// <summary>
            /// The early return on an equal value means Evt runs only when the stored value really
            /// changes, so re-assigning the same amount raises no notification; every setter below
            /// follows this guard.
            /// </summary>
            public decimal ValorPisSt { get => valorPisSt; set { if (Decimal.Equals(valorPisSt, value)) return; valorPisSt = value; Evt(e => e.ValorPisSt); } }

            /// <summary>
            /// Also notifies ValorDosTributos because that sum reads ValorCofins; a listener bound
            /// to the total would otherwise show a stale amount.
            /// </summary>
            public decimal ValorCofins { get => valorCofins; set { if (Decimal.Equals(valorCofins, value)) return; valorCofins = value; Evt(e => e.ValorDosTributos); Evt(e => e.ValorCofins); } }

            public decimal ValorCofinsSt { get => valorCofinsSt; set { if (Decimal.Equals(valorCofinsSt, value)) return; valorCofinsSt = value; Evt(e => e.ValorCofinsSt); } }

            public decimal ValorFrete { get => valorFrete; set { if (Decimal.Equals(valorFrete, value)) return; valorFrete = value; Evt(e => e.ValorFrete); } }

            public decimal ValorSeguro { get => valorSeguro; set { if (Decimal.Equals(valorSeguro, value)) return; valorSeguro = value; Evt(e => e.ValorSeguro); } }

            public decimal ValorOutrasDespesas { get => valorOutrasDespesas; set { if (Decimal.Equals(valorOutrasDespesas, value)) return; valorOutrasDespesas = value; Evt(e => e.ValorOutrasDespesas); } }

            public decimal ValorAcrescimosEDescontos { get => valorAcrescimosEDescontos; set { if (Decimal.Equals(valorAcrescimosEDescontos, value)) return; valorAcrescimosEDescontos = value; Evt(e => e.ValorAcrescimosEDescontos); } }

            public decimal ValorLiquido { get => valorLiquido; set { if (Decimal.Equals(valorLiquido, value)) return; valorLiquido = value; Evt(e => e.ValorLiquido); } }

            /// <summary>
            /// Nullable.Equals treats two nulls as equal and null versus any number as different,
            /// so clearing the contract id from 5 to null does notify.
            /// </summary>
            public int? IdContratoDeServicos { get => idContratoDeServicos; set { if (Nullable.Equals(idContratoDeServicos, value)) return; idContratoDeServicos = value; Evt(e => e.IdContratoDeServicos); } }

            /// <summary>
            /// String.Equals here is ordinal and case-sensitive, so "00" to "00" is skipped but a
            /// change in letter case still counts as a change; null equals null.
            /// </summary>
            public string CstIcms { get => cstIcms; set { if (String.Equals(cstIcms, value)) return; cstIcms = value; Evt(e => e.CstIcms); } }

            public string CstPis { get => cstPis; set { if (String.Equals(cstPis, value)) return; cstPis = value; Evt(e => e.CstPis); } }

            public string CstCofins { get => cstCofins; set { if (String.Equals(cstCofins, value)) return; cstCofins = value; Evt(e => e.CstCofins); } }

            public string Csosn { get => csosn; set { if (String.Equals(csosn, value)) return; csosn = value; Evt(e => e.Csosn); } }

            public string ModalidadeBcIcms { get => modalidadeBcIcms; set { if (String.Equals(modalidadeBcIcms, value)) return; modalidadeBcIcms = value; Evt(e => e.ModalidadeBcIcms); } }

            public string ModalidadeBcIcmsSt { get => modalidadeBcIcmsSt; set { if (String.Equals(modalidadeBcIcmsSt, value)) return; modalidadeBcIcmsSt = value; Evt(e => e.ModalidadeBcIcmsSt); } }

            public decimal ValorBcIcms { get => valorBcIcms; set { if (Decimal.Equals(valorBcIcms, value)) return; valorBcIcms = value; Evt(e => e.ValorBcIcms); } }

            public decimal ValorBcIcmsSt { get => valorBcIcmsSt; set { if (Decimal.Equals(valorBcIcmsSt, value)) return; valorBcIcmsSt = value; Evt(e => e.ValorBcIcmsSt); } }

            public decimal ValorBcIcmsUfDestino { get => valorBcIcmsUfDestino; set { if (Decimal.Equals(valorBcIcmsUfDestino, value)) return; valorBcIcmsUfDestino = value; Evt(e => e.ValorBcIcmsUfDestino); } }

            public decimal ValorBcIcmsDesonerado { get => valorBcIcmsDesonerado; set { if (Decimal.Equals(valorBcIcmsDesonerado, value)) return; valorBcIcmsDesonerado = value; Evt(e => e.ValorBcIcmsDesonerado); } }

            public decimal ValorBcPis { get => valorBcPis; set { if (Decimal.Equals(valorBcPis, value)) return; valorBcPis = value; Evt(e => e.ValorBcPis); } }

            public decimal ValorBcPisSt { get => valorBcPisSt; set { if (Decimal.Equals(valorBcPisSt, value)) return; valorBcPisSt = value; Evt(e => e.ValorBcPisSt); } }

            public decimal ValorBcCofins { get => valorBcCofins; set { if (Decimal.Equals(valorBcCofins, value)) return; valorBcCofins = value; Evt(e => e.ValorBcCofins); } }

            public decimal ValorBcCofinsSt { get => valorBcCofinsSt; set { if (Decimal.Equals(valorBcCofinsSt, value)) return; valorBcCofinsSt = value; Evt(e => e.ValorBcCofinsSt); } }

            public decimal AliquotaIcms { get => aliquotaIcms; set { if (Decimal.Equals(aliquotaIcms, value)) return; aliquotaIcms = value; Evt(e => e.AliquotaIcms); } }

            public decimal AliquotaIcmsSt { get => aliquotaIcmsSt; set { if (Decimal.Equals(aliquotaIcmsSt, value)) return; aliquotaIcmsSt = value; Evt(e => e.AliquotaIcmsSt); } }

            public decimal AliquotaIcmsUfDestino { get => aliquotaIcmsUfDestino; set { if (Decimal.Equals(aliquotaIcmsUfDestino, value)) return; aliquotaIcmsUfDestino = value; Evt(e => e.AliquotaIcmsUfDestino); } }

            public decimal AliquotaIcmsInterestadual { get => aliquotaIcmsInterestadual; set { if (Decimal.Equals(aliquotaIcmsInterestadual, value)) return; aliquotaIcmsInterestadual = value; Evt(e => e.AliquotaIcmsInterestadual); } }

            public decimal AliquotaIcmsDesonerado { get => aliquotaIcmsDesonerado; set { if (Decimal.Equals(aliquotaIcmsDesonerado, value)) return; aliquotaIcmsDesonerado = value; Evt(e => e.AliquotaIcmsDesonerado); } }

            public decimal AliquotaPis { get => aliquotaPis; set { if (Decimal.Equals(aliquotaPis, value)) return; aliquotaPis = value; Evt(e => e.AliquotaPis); } }

            public decimal AliquotaPisSt { get => aliquotaPisSt; set { if (Decimal.Equals(aliquotaPisSt, value)) return; aliquotaPisSt = value; Evt(e => e.AliquotaPisSt); } }

            public decimal AliquotaCofins { get => aliquotaCofins; set { if (Decimal.Equals(aliquotaCofins, value)) return; aliquotaCofins = value; Evt(e => e.AliquotaCofins); } }

            public decimal AliquotaCofinsSt { get => aliquotaCofinsSt; set { if (Decimal.Equals(aliquotaCofinsSt, value)) return; aliquotaCofinsSt = value; Evt(e => e.AliquotaCofinsSt); } }

            public string MotivoDesoneracaoIcms { get => motivoDesoneracaoIcms; set { if (String.Equals(motivoDesoneracaoIcms, value)) return; motivoDesoneracaoIcms = value; Evt(e => e.MotivoDesoneracaoIcms); } }

            /// <summary>
            /// Raises four notifications because ValorIcmsDiferido multiplies by this percentage,
            /// ValorIcmsDevido subtracts that result, and ValorDosTributos adds ValorIcmsDevido;
            /// the whole chain changes together.
            /// </summary>
            public decimal PercDiferimentoIcms { get => percDiferimentoIcms; set { if (Decimal.Equals(percDiferimentoIcms, value)) return; percDiferimentoIcms = value; Evt(e => e.ValorIcmsDiferido); Evt(e => e.ValorIcmsDevido); Evt(e => e.ValorDosTributos); Evt(e => e.PercDiferimentoIcms); } }

            public string CodigoBeneficioFiscalUF { get => codigoBeneficioFiscalUF; set { if (String.Equals(codigoBeneficioFiscalUF, value)) return; codigoBeneficioFiscalUF = value; Evt(e => e.CodigoBeneficioFiscalUF); } }

            public int? IdImovelRural { get => idImovelRural; set { if (Nullable.Equals(idImovelRural, value)) return; idImovelRural = value; Evt(e => e.IdImovelRural); } }

            /// <summary>
            /// A plain == comparison is enough for bool, unlike the Equals helpers used for
            /// decimals, nullables and strings.
            /// </summary>
            public bool IsIsentoDeRetencoes { get => isIsentoDeRetencoes; set { if (isIsentoDeRetencoes == value) return; isIsentoDeRetencoes = value; Evt(e => e.IsIsentoDeRetencoes); } }

            public decimal PercReducaoBcIcms { get => percReducaoBcIcms; set { if (Decimal.Equals(percReducaoBcIcms, value)) return; percReducaoBcIcms = value; Evt(e => e.PercReducaoBcIcms); } }


            public string CEnqIpi { get => cEnqIpi; set { if (String.Equals(cEnqIpi, value)) return; cEnqIpi = value; Evt(e => e.CEnqIpi); } }

            public string CstIpi { get => cstIpi; set { if (String.Equals(cstIpi, value)) return; cstIpi = value; Evt(e => e.CstIpi); } }

            public decimal AliquotaIpi { get => aliquotaIpi; set { if (Decimal.Equals(aliquotaIpi, value)) return; aliquotaIpi = value; Evt(e => e.AliquotaIpi); } }

            /// <summary>
            /// The static object Equals is null-safe and uses the type's own Equals, which for a
            /// reference type without an override means the same instance.
            /// </summary>
            public IbsCbsBO IbsCbs { get => ibsCbs; set { if (Equals(ibsCbs, value)) return; ibsCbs = value; Evt(e => e.IbsCbs); } }

            public Domain.ContabilidadeGerencial.CodificacaoContabilBO CodificacaoDoDebito { get => codificacaoDoDebito; set { if (Equals(codificacaoDoDebito, value)) return; codificacaoDoDebito = value; Evt(e => e.CodificacaoDoDebito); } }

            public Domain.ContabilidadeGerencial.CodificacaoContabilBO CodificacaoDoCredito { get => codificacaoDoCredito; set { if (Equals(codificacaoDoCredito, value)) return; codificacaoDoCredito = value; Evt(e => e.CodificacaoDoCredito); } }

            public int? IdCstIS { get => idCstIS; set { if (Nullable.Equals(idCstIS, value)) return; idCstIS = value; Evt(e => e.IdCstIS); } }

            public int? IdClassTribIS { get => idClassTribIS; set { if (Nullable.Equals(idClassTribIS, value)) return; idClassTribIS = value; Evt(e => e.IdClassTribIS); } }

            /// <summary>
            /// The IS fields are nullable, so null (not filled in) stays distinct from an explicit
            /// zero base or rate.
            /// </summary>
            public decimal? ValorBcIs { get => valorBcIs; set { if (Nullable.Equals(valorBcIs, value)) return; valorBcIs = value; Evt(e => e.ValorBcIs); } }

            public decimal? AliquotaIs { get => aliquotaIs; set { if (Nullable.Equals(aliquotaIs, value)) return; aliquotaIs = value; Evt(e => e.AliquotaIs); } }

            public decimal? AliquotaIsEspecifica { get => aliquotaIsEspecifica; set { if (Nullable.Equals(aliquotaIsEspecifica, value)) return; aliquotaIsEspecifica = value; Evt(e => e.AliquotaIsEspecifica); } }

            public string UTribIs { get => uTribIs; set { if (String.Equals(uTribIs, value)) return; uTribIs = value; Evt(e => e.UTribIs); } }

            public decimal? QuantidadeTributavelIs { get => quantidadeTributavelIs; set { if (Nullable.Equals(quantidadeTributavelIs, value)) return; quantidadeTributavelIs = value; Evt(e => e.QuantidadeTributavelIs); } }

            public decimal? ValorIs { get => valorIs; set { if (Nullable.Equals(valorIs, value)) return; valorIs = value; Evt(e => e.ValorIs); } }

            /// <summary>
            /// Weight is computed on each read, never stored; it depends on the sale unit's
            /// conversion factor.
            /// </summary>
            public decimal PesoEmKg
            {
                get
                {
                    // A missing or zero factor yields zero instead of a misleading weight.
                    // Example: Quantidade 3 with factor 60 gives 180; Math.Round to 0 places uses
                    // banker's rounding, so 2.5 kg becomes 2.
                    return UnidadeDeMedida.FatorDeConversaoParaKg != null
                        && UnidadeDeMedida.FatorDeConversaoParaKg != 0
                            ? Math.Round(Quantidade * (decimal)UnidadeDeMedida.FatorDeConversaoParaKg, 0)
                            : Decimal.Zero;
                }
            }

            /// <summary>
            /// The deferred share of ICMS, taken from ValorIcms and the deferral percentage.
            /// </summary>
            public decimal ValorIcmsDiferido
            {
                get
                {
                    // The percentage is divided by 100 before multiplying and the result is
                    // rounded to cents. Example: ValorIcms 150.00 with PercDiferimentoIcms 40
                    // gives 60.00.
                    return Math.Round(ValorIcms * (PercDiferimentoIcms / 100M), 2);
                }
            }

            /// <summary>
            /// The ICMS actually owed after deferral.
            /// </summary>
            public decimal ValorIcmsDevido
            {
                get
                {
                    // Continuing the example, 150.00 minus 60.00 gives 90.00; with zero deferral
                    // it equals ValorIcms.
                    return ValorIcms - ValorIcmsDiferido;
                }
            }

            /// <summary>
            /// The total of taxes on the item; it uses ValorIcmsDevido rather than ValorIcms, so
            /// the deferred part of ICMS is left out of the sum.
            /// </summary>
            public decimal ValorDosTributos
            {
                get
                {
                    return ValorIcmsDevido + ValorIcmsSt + ValorIpi + ValorPis + ValorCofins;
                }
            }

            /// <summary>
            /// Converts the sold quantity into the stock item's taxable unit through both units'
            /// multiples.
            /// </summary>
            public decimal QuantidadeTributavel
            {
                get
                {
                    // A zero multiple is read as 1 so the conversion never divides by or
                    // multiplies into zero.
                    decimal umVendas = UnidadeDeMedida.Multiplo == Decimal.Zero ? Decimal.One : UnidadeDeMedida.Multiplo;
                    // A missing taxable unit, or one whose multiple is zero, also falls back to 1,
                    // leaving the quantity scaled only by the sale multiple.
                    decimal umTrib = (ItemDeEstoque.UnidadeDeMedidaTributavel?.Multiplo ?? Decimal.Zero) == Decimal.Zero ? Decimal.One : ItemDeEstoque.UnidadeDeMedidaTributavel.Multiplo;
                    // Example: 10 sold in a unit with Multiplo 50 and a taxable unit with Multiplo
                    // 1 gives 500.0000; rounding keeps 4 decimal places.
                    return Math.Round(Quantidade * umVendas / umTrib, 4);
                }
            }

            /// <summary>
            /// Unit price expressed in the taxable unit.
            /// </summary>
            public decimal ValorUnitarioDeTributacao
            {
                get
                {
                    // Returns zero instead of dividing when QuantidadeTributavel is zero. Example:
                    // ValorTotal 1000 over 500 taxable units gives 2, kept to 10 decimal places so
                    // the unit price keeps its precision.
                    return QuantidadeTributavel != Decimal.Zero ? Math.Round(ValorTotal / QuantidadeTributavel, 10) : Decimal.Zero;
                }
            }

            /// <summary>
            /// The parent invoice; only code in the same assembly can assign it.
            /// </summary>
            public NotaFiscalDeSaidaBO Nota
            {
                get => nota;
                internal set
                {
                    if (Equals(nota, value))
                        return;
                    nota = value;
                    // MovimentoDeEstoque and ItemDeConfirmacaoDeEntrega both read through Nota, so
                    // they are notified along with it.
                    Evt(e => e.MovimentoDeEstoque);
                    Evt(e => e.ItemDeConfirmacaoDeEntrega);
                    Evt(e => e.Nota);
                }
            }

            /// <summary>
            /// Returns null when no item id is set; otherwise loads once and caches.
            /// </summary>
            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (idItem == null)
                        return null;
                    if (itemDeEstoque == null)
                    {
                        // The query happens only while the cached field is empty; later reads
                        // return the same instance without touching the repository.
                        itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItem.Value);
                        if (itemDeEstoque == null)
                            throw new Exception(string.Format("Item de estoque {0} não encontrado!", idItem.Value));
                        // Gives the loaded item this object's repository only when it has none of
                        // its own, so its own lazy lookups can work.
                        itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                    }
                    return itemDeEstoque;
                }
            }

            /// <summary>
            /// Same load-once pattern as ItemDeEstoque, keyed by idContratoDeVendaDeGraos; an
            /// unknown id throws.
            /// </summary>
            public ContratoDeVendaDeGraosBO ContratoDeVendaDeGraos
            {
                get
                {
                    if (idContratoDeVendaDeGraos == null)
                        return null;
                    if (contratoDeVendaDeGraos == null)
                    {
                        contratoDeVendaDeGraos = repositorio.ContratosDeVendaDeGraos.Consulta(idContratoDeVendaDeGraos.Value);
                        if (contratoDeVendaDeGraos == null)
                            throw new Exception(string.Format("Contrato de venda {0} não encontrado!", idContratoDeVendaDeGraos.Value));
                        contratoDeVendaDeGraos.Repositorio = contratoDeVendaDeGraos.Repositorio ?? repositorio;
                    }
                    return contratoDeVendaDeGraos;
                }
            }

            /// <summary>
            /// Same load-once pattern, through ConsultaUnidade; PesoEmKg and QuantidadeTributavel
            /// both read this property.
            /// </summary>
            public UnidadeDeMedidaBO UnidadeDeMedida
            {
                get
                {
                    if (idUnidadeDeMedida == null)
                        return null;
                    if (unidadeDeMedida == null)
                    {
                        unidadeDeMedida = repositorio.UnidadesDeMedida.ConsultaUnidade(idUnidadeDeMedida.Value);
                        if (unidadeDeMedida == null)
                            throw new Exception(string.Format("Unidade de medida {0} não encontrada!", idUnidadeDeMedida.Value));
                        unidadeDeMedida.Repositorio = unidadeDeMedida.Repositorio ?? repositorio;
                    }
                    return unidadeDeMedida;
                }
            }

            /// <summary>
            /// Finds this item's stock movement among the invoice's movements; it is recomputed on
            /// every read, not cached.
            /// </summary>
            public MovimentoDeEstoqueBO MovimentoDeEstoque
            {
                get
                {
                    if (IdItem == null)
                        return null;
                    // Filters by item, and also by lot when IdLote is set, so items without a lot
                    // match movements of any lot.
                    List<MovimentoDeEstoqueBO> movimentosDoItem = IdLote == null
                        ? Nota.MovimentosDeEstoque.Where(m => m.IdItem == IdItem).ToList()
                        : Nota.MovimentosDeEstoque.Where(m => m.IdItem == IdItem && m.IdLote == IdLote).ToList();

                    // No matching movement gives null rather than an exception.
                    if (!movimentosDoItem.Any())
                        return null;
                    // A single match is returned without checking unit or quantity.
                    if (movimentosDoItem.Count == 1)
                        return movimentosDoItem.First();
                    // With several matches, the movement must also agree on unit of volume and
                    // have NumeroDeVolumes equal to Quantidade; if none agrees, the result is
                    // null.
                    return movimentosDoItem.FirstOrDefault(m => m.IdUnidadeDeVolume == IdUnidadeDeMedida && m.NumeroDeVolumes == Quantidade);
                }
            }

            /// <summary>
            /// Unlike the other lookups, an unknown id returns null instead of throwing; since the
            /// field stays null, each later read queries the repository again.
            /// </summary>
            public LocalDeArmazenagemBO LocalDeArmazenagem
            {
                get
                {
                    if (localDeArmazenagem == null && idLocalDeArmazenagem != null)
                    {
                        localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(idLocalDeArmazenagem.Value);
                        if (localDeArmazenagem != null)
                            localDeArmazenagem.Repositorio = localDeArmazenagem.Repositorio ?? repositorio;
                    }
                    return localDeArmazenagem;
                }
            }

            /// <summary>
            /// Finds the line of the invoice's delivery confirmation that points to this item
            /// through IdItemDeNota.
            /// </summary>
            public ConfirmacaoDeEntregaBO.Item ItemDeConfirmacaoDeEntrega
            {
                get
                {
                    if (itemDeConfirmacaoDeEntrega == null)
                    {
                        // Reading this property when the invoice has no delivery confirmation
                        // throws.
                        if (Nota.ConfirmacaoDeEntrega == null)
                            throw new Exception("Confirmação de entrega não encontrada!");
                        // A found line is cached; when no line matches, the field stays null and
                        // the search runs again on the next read.
                        itemDeConfirmacaoDeEntrega = Nota.ConfirmacaoDeEntrega.Itens.FirstOrDefault(i => i.IdItemDeNota == Id);
                    }
                    return itemDeConfirmacaoDeEntrega;
                }
            }

        }

        #endregion
    }
}
