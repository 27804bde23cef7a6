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

            public decimal ValorPisSt { get => euh; set { if (Decimal.Equals(euh, value)) return; euh = value; Evt(e => e.ValorPisSt); } }

            public decimal ValorCofins { get => eui; set { if (Decimal.Equals(eui, value)) return; eui = value; Evt(e => e.ValorDosTributos); Evt(e => e.ValorCofins); } }

            public decimal ValorCofinsSt { get => euj; set { if (Decimal.Equals(euj, value)) return; euj = value; Evt(e => e.ValorCofinsSt); } }

            public decimal ValorFrete { get => euk; set { if (Decimal.Equals(euk, value)) return; euk = value; Evt(e => e.ValorFrete); } }

            public decimal ValorSeguro { get => eul; set { if (Decimal.Equals(eul, value)) return; eul = value; Evt(e => e.ValorSeguro); } }

            public decimal ValorOutrasDespesas { get => eum; set { if (Decimal.Equals(eum, value)) return; eum = value; Evt(e => e.ValorOutrasDespesas); } }

            public decimal ValorAcrescimosEDescontos { get => eun; set { if (Decimal.Equals(eun, value)) return; eun = value; Evt(e => e.ValorAcrescimosEDescontos); } }

            public decimal ValorLiquido { get => euo; set { if (Decimal.Equals(euo, value)) return; euo = value; Evt(e => e.ValorLiquido); } }

            public int? IdContratoDeServicos { get => eup; set { if (Nullable.Equals(eup, value)) return; eup = value; Evt(e => e.IdContratoDeServicos); } }

            public string CstIcms { get => euq; set { if (String.Equals(euq, value)) return; euq = value; Evt(e => e.CstIcms); } }

            public string CstPis { get => eur; set { if (String.Equals(eur, value)) return; eur = value; Evt(e => e.CstPis); } }

            public string CstCofins { get => eus; set { if (String.Equals(eus, value)) return; eus = value; Evt(e => e.CstCofins); } }

            public string Csosn { get => eut; set { if (String.Equals(eut, value)) return; eut = value; Evt(e => e.Csosn); } }

            public string ModalidadeBcIcms { get => euu; set { if (String.Equals(euu, value)) return; euu = value; Evt(e => e.ModalidadeBcIcms); } }

            public string ModalidadeBcIcmsSt { get => euv; set { if (String.Equals(euv, value)) return; euv = value; Evt(e => e.ModalidadeBcIcmsSt); } }

            public decimal ValorBcIcms { get => euw; set { if (Decimal.Equals(euw, value)) return; euw = value; Evt(e => e.ValorBcIcms); } }

            public decimal ValorBcIcmsSt { get => eux; set { if (Decimal.Equals(eux, value)) return; eux = value; Evt(e => e.ValorBcIcmsSt); } }

            public decimal ValorBcIcmsUfDestino { get => euy; set { if (Decimal.Equals(euy, value)) return; euy = value; Evt(e => e.ValorBcIcmsUfDestino); } }

            public decimal ValorBcIcmsDesonerado { get => euz; set { if (Decimal.Equals(euz, value)) return; euz = value; Evt(e => e.ValorBcIcmsDesonerado); } }

            public decimal ValorBcPis { get => eva; set { if (Decimal.Equals(eva, value)) return; eva = value; Evt(e => e.ValorBcPis); } }

            public decimal ValorBcPisSt { get => evb; set { if (Decimal.Equals(evb, value)) return; evb = value; Evt(e => e.ValorBcPisSt); } }

            public decimal ValorBcCofins { get => evc; set { if (Decimal.Equals(evc, value)) return; evc = value; Evt(e => e.ValorBcCofins); } }

            public decimal ValorBcCofinsSt { get => evd; set { if (Decimal.Equals(evd, value)) return; evd = value; Evt(e => e.ValorBcCofinsSt); } }

            public decimal AliquotaIcms { get => eve; set { if (Decimal.Equals(eve, value)) return; eve = value; Evt(e => e.AliquotaIcms); } }

            public decimal AliquotaIcmsSt { get => evf; set { if (Decimal.Equals(evf, value)) return; evf = value; Evt(e => e.AliquotaIcmsSt); } }

            public decimal AliquotaIcmsUfDestino { get => evg; set { if (Decimal.Equals(evg, value)) return; evg = value; Evt(e => e.AliquotaIcmsUfDestino); } }

            public decimal AliquotaIcmsInterestadual { get => evh; set { if (Decimal.Equals(evh, value)) return; evh = value; Evt(e => e.AliquotaIcmsInterestadual); } }

            public decimal AliquotaIcmsDesonerado { get => evi; set { if (Decimal.Equals(evi, value)) return; evi = value; Evt(e => e.AliquotaIcmsDesonerado); } }

            public decimal AliquotaPis { get => evj; set { if (Decimal.Equals(evj, value)) return; evj = value; Evt(e => e.AliquotaPis); } }

            public decimal AliquotaPisSt { get => evk; set { if (Decimal.Equals(evk, value)) return; evk = value; Evt(e => e.AliquotaPisSt); } }

            public decimal AliquotaCofins { get => evl; set { if (Decimal.Equals(evl, value)) return; evl = value; Evt(e => e.AliquotaCofins); } }

            public decimal AliquotaCofinsSt { get => evm; set { if (Decimal.Equals(evm, value)) return; evm = value; Evt(e => e.AliquotaCofinsSt); } }

            public string MotivoDesoneracaoIcms { get => evn; set { if (String.Equals(evn, value)) return; evn = value; Evt(e => e.MotivoDesoneracaoIcms); } }

            public decimal PercDiferimentoIcms { get => evo; set { if (Decimal.Equals(evo, value)) return; evo = value; Evt(e => e.ValorIcmsDiferido); Evt(e => e.ValorIcmsDevido); Evt(e => e.ValorDosTributos); Evt(e => e.PercDiferimentoIcms); } }

            public string CodigoBeneficioFiscalUF { get => evp; set { if (String.Equals(evp, value)) return; evp = value; Evt(e => e.CodigoBeneficioFiscalUF); } }

            public int? IdImovelRural { get => evq; set { if (Nullable.Equals(evq, value)) return; evq = value; Evt(e => e.IdImovelRural); } }

            public bool IsIsentoDeRetencoes { get => evr; set { if (evr == value) return; evr = value; Evt(e => e.IsIsentoDeRetencoes); } }

            public decimal PercReducaoBcIcms { get => evs; set { if (Decimal.Equals(evs, value)) return; evs = value; Evt(e => e.PercReducaoBcIcms); } }


            public string CEnqIpi { get => evt; set { if (String.Equals(evt, value)) return; evt = value; Evt(e => e.CEnqIpi); } }

            public string CstIpi { get => evu; set { if (String.Equals(evu, value)) return; evu = value; Evt(e => e.CstIpi); } }

            public decimal AliquotaIpi { get => evv; set { if (Decimal.Equals(evv, value)) return; evv = value; Evt(e => e.AliquotaIpi); } }

            public IbsCbsBO IbsCbs { get => evw; set { if (Equals(evw, value)) return; evw = value; Evt(e => e.IbsCbs); } }

            public Domain.ContabilidadeGerencial.CodificacaoContabilBO CodificacaoDoDebito { get => evx; set { if (Equals(evx, value)) return; evx = value; Evt(e => e.CodificacaoDoDebito); } }

            public Domain.ContabilidadeGerencial.CodificacaoContabilBO CodificacaoDoCredito { get => evy; set { if (Equals(evy, value)) return; evy = value; Evt(e => e.CodificacaoDoCredito); } }

            public int? IdCstIS { get => evz; set { if (Nullable.Equals(evz, value)) return; evz = value; Evt(e => e.IdCstIS); } }

            public int? IdClassTribIS { get => ewa; set { if (Nullable.Equals(ewa, value)) return; ewa = value; Evt(e => e.IdClassTribIS); } }

            public decimal? ValorBcIs { get => ewb; set { if (Nullable.Equals(ewb, value)) return; ewb = value; Evt(e => e.ValorBcIs); } }

            public decimal? AliquotaIs { get => ewc; set { if (Nullable.Equals(ewc, value)) return; ewc = value; Evt(e => e.AliquotaIs); } }

            public decimal? AliquotaIsEspecifica { get => ewd; set { if (Nullable.Equals(ewd, value)) return; ewd = value; Evt(e => e.AliquotaIsEspecifica); } }

            public string UTribIs { get => ewe; set { if (String.Equals(ewe, value)) return; ewe = value; Evt(e => e.UTribIs); } }

            public decimal? QuantidadeTributavelIs { get => ewf; set { if (Nullable.Equals(ewf, value)) return; ewf = value; Evt(e => e.QuantidadeTributavelIs); } }

            public decimal? ValorIs { get => ewg; set { if (Nullable.Equals(ewg, value)) return; ewg = value; Evt(e => e.ValorIs); } }

            public decimal PesoEmKg
            {
                get
                {
                    return UnidadeDeMedida.FatorDeConversaoParaKg != null
                        && UnidadeDeMedida.FatorDeConversaoParaKg != 0
                            ? Math.Round(Quantidade * (decimal)UnidadeDeMedida.FatorDeConversaoParaKg, 0)
                            : Decimal.Zero;
                }
            }

            public decimal ValorIcmsDiferido
            {
                get
                {
                    return Math.Round(ValorIcms * (PercDiferimentoIcms / 100M), 2);
                }
            }

            public decimal ValorIcmsDevido
            {
                get
                {
                    return ValorIcms - ValorIcmsDiferido;
                }
            }

            public decimal ValorDosTributos
            {
                get
                {
                    return ValorIcmsDevido + ValorIcmsSt + ValorIpi + ValorPis + ValorCofins;
                }
            }

            public decimal QuantidadeTributavel
            {
                get
                {
                    decimal umVendas = UnidadeDeMedida.Multiplo == Decimal.Zero ? Decimal.One : UnidadeDeMedida.Multiplo;
                    decimal umTrib = (ItemDeEstoque.UnidadeDeMedidaTributavel?.Multiplo ?? Decimal.Zero) == Decimal.Zero ? Decimal.One : ItemDeEstoque.UnidadeDeMedidaTributavel.Multiplo;
                    return Math.Round(Quantidade * umVendas / umTrib, 4);
                }
            }

            public decimal ValorUnitarioDeTributacao
            {
                get
                {
                    return QuantidadeTributavel != Decimal.Zero ? Math.Round(ValorTotal / QuantidadeTributavel, 10) : Decimal.Zero;
                }
            }

            public NotaFiscalDeSaidaBO Nota
            {
                get => ewh;
                internal set
                {
                    if (Equals(ewh, value))
                        return;
                    ewh = value;
                    Evt(e => e.MovimentoDeEstoque);
                    Evt(e => e.ItemDeConfirmacaoDeEntrega);
                    Evt(e => e.Nota);
                }
            }

            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (idItem == null)
                        return null;
                    if (itemDeEstoque == null)
                    {
                        itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItem.Value);
                        if (itemDeEstoque == null)
                            throw new Exception(string.Format("Item de estoque {0} não encontrado!", idItem.Value));
                        itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                    }
                    return itemDeEstoque;
                }
            }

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

            public MovimentoDeEstoqueBO MovimentoDeEstoque
            {
                get
                {
                    if (IdItem == null)
                        return null;
                    List<MovimentoDeEstoqueBO> movimentosDoItem = IdLote == null
                        ? Nota.MovimentosDeEstoque.Where(m => m.IdItem == IdItem).ToList()
                        : Nota.MovimentosDeEstoque.Where(m => m.IdItem == IdItem && m.IdLote == IdLote).ToList();

                    if (!movimentosDoItem.Any())
                        return null;
                    if (movimentosDoItem.Count == 1)
                        return movimentosDoItem.First();
                    return movimentosDoItem.FirstOrDefault(m => m.IdUnidadeDeVolume == IdUnidadeDeMedida && m.NumeroDeVolumes == Quantidade);
                }
            }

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

            public ConfirmacaoDeEntregaBO.Item ItemDeConfirmacaoDeEntrega
            {
                get
                {
                    if (itemDeConfirmacaoDeEntrega == null)
                    {
                        if (Nota.ConfirmacaoDeEntrega == null)
                            throw new Exception("Confirmação de entrega não encontrada!");
                        itemDeConfirmacaoDeEntrega = Nota.ConfirmacaoDeEntrega.Itens.FirstOrDefault(i => i.IdItemDeNota == Id);
                    }
                    return itemDeConfirmacaoDeEntrega;
                }
            }

        }

        #endregion
    }
}
