/*
 * Atualiza copies an integration request DTO onto this purchase invoice object, and Valida checks
 * the result. Atualiza fills the header fields and the discount and bonus credit classifications.
 * It then clears and rebuilds the items, retentions and referenced invoices from the DTO. Valida
 * gathers every failed rule into one StringBuilder and throws a single Exception whose message
 * holds one line per problem, so callers see all problems together. Several rules depend on system
 * parameters or on the session user's profile permissions read through repositorio, and item rules
 * are delegated to each Item's own Valida.
 */
using DataTransfer.DTO;
using Domain.Estoques;
using Domain.Financeiro;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Constants.VO;
using Domain.Administracao;

namespace Domain.Compras
{
    public partial class NotaFiscalDeCompraBO : BasicBO
    {
        /// <summary>
        /// Items, retentions and referenced invoices are cleared and rebuilt rather than merged, so
        /// the DTO must carry the complete set each time. Anything left out of notaDTO disappears
        /// from the object.
        /// </summary>
        public void Atualiza(NotaFiscalDeEntradaIntegracaoRequestDTO notaDTO)
        {
            // Read once here, this parameter only affects the discount credit's business unit; the
            // bonus credit below copies its business unit unconditionally.
            var classificarPorUnidadeDeNegocio = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CLASSIFICAR_TITULOS_POR_UNIDADE_DE_NEGOCIO");

            ChaveDeAcesso = notaDTO.ChaveDeAcesso;

            // A null CreditoDoDesconto sets the classification to null, clearing any earlier
            // value; otherwise it becomes a one-line classification for the invoice's company.
            ClassificacaoContabilDoDesconto = notaDTO.CreditoDoDesconto != null ? new ClassificacaoContabilDTO
            {
                IdEmpresa = notaDTO.IdEmpresa,
                Itens = new List<ClassificacaoContabilDTO.Item>
                {
                    new ClassificacaoContabilDTO.Item
                    {
                        Valor = notaDTO.CreditoDoDesconto.Valor,
                        IdCentroDeCustos = notaDTO.CreditoDoDesconto.IdCentroDeCustos,
                        IdClienteFornecedor = notaDTO.CreditoDoDesconto.IdClienteFornecedor,
                        IdContaContabil = notaDTO.CreditoDoDesconto.IdContaContabil,
                        IdImovelRural = notaDTO.CreditoDoDesconto.IdImovelRural,
                        IdUnidadeDeNegocio = classificarPorUnidadeDeNegocio ? notaDTO.CreditoDoDesconto.IdUnidadeDeNegocio : null
                    }
                }
            } : null;

            // Same single-line shape as the discount credit, but IdUnidadeDeNegocio is copied as
            // given whatever the parameter says.
            ClassificacaoContabilDaBonificacao = notaDTO.CreditoDaBonificacao != null ? new ClassificacaoContabilDTO
            {
                IdEmpresa = notaDTO.IdEmpresa,
                Itens = new List<ClassificacaoContabilDTO.Item>
                {
                    new ClassificacaoContabilDTO.Item
                    {
                        Valor = notaDTO.CreditoDaBonificacao.Valor,
                        IdCentroDeCustos = notaDTO.CreditoDaBonificacao.IdCentroDeCustos,
                        IdClienteFornecedor = notaDTO.CreditoDaBonificacao.IdClienteFornecedor,
                        IdContaContabil = notaDTO.CreditoDaBonificacao.IdContaContabil,
                        IdImovelRural = notaDTO.CreditoDaBonificacao.IdImovelRural,
                        IdUnidadeDeNegocio = notaDTO.CreditoDaBonificacao.IdUnidadeDeNegocio
                    }
                }
            } : null;

            CodigoDocumentoFiscalIcms = notaDTO.CodigoDocumentoFiscalIcms;
            DataDeEmissao = notaDTO.DataDeEmissao;
            DataDeEntrada = notaDTO.DataDeEntrada;
            DataDeVencimento = notaDTO.DataDeVencimento;
            // The DTO's IdNota becomes this Id and is also stamped as IdNota on every rebuilt item
            // and retention below.
            Id = notaDTO.IdNota;
            IdAnoAgricola = notaDTO.IdAnoAgricola;
            IdEmpresa = notaDTO.IdEmpresa;
            IdFornecedor = notaDTO.IdFornecedor;
            IdInscricaoEstadual = notaDTO.IdInscricaoEstadual;
            IdPesagem = notaDTO.IdPesagem;
            IdTipoDeEntrada = notaDTO.IdTipoDeEntrada;
            IdUnidadeDeNegocio = notaDTO.IdUnidadeDeNegocio;
            ModalidadeFrete = notaDTO.ModalidadeFrete;
            NaturezaDaOperacao = notaDTO.NaturezaDaOperacao;
            NumeroNotaFiscal = notaDTO.NumeroNotaFiscal;
            Observacao = notaDTO.Observacao;
            InformacoesComplementares = notaDTO.InformacoesComplementares;
            SerieNotaFiscal = notaDTO.SerieNotaFiscal;
            SiglaDoEstadoDeOrigem = notaDTO.SiglaDoEstadoDeOrigem;
            SiglaDoEstadoDeDestino = notaDTO.SiglaDoEstadoDeDestino;
            TimeStamp = notaDTO.Timestamp;
            TipoDeOperacao = notaDTO.TipoDeOperacao;
            ValorDoDesconto = notaDTO.ValorDoDesconto;
            ValorLiquido = notaDTO.ValorLiquido;
            ValorTotalDosProdutos = notaDTO.ValorTotalDosProdutos;

            // notaDTO.Itens is enumerated directly, so it must not be null; an empty list leaves
            // the invoice with no items.
            RemoveItens();

            foreach (var itemDTO in notaDTO.Itens)
            {
                // The item is handed to AdicionaItem first and filled afterwards, so the instance
                // that gets populated is the one that was added.
                var item = new Item();
                AdicionaItem(item);
                // Every item DTO needs a ProdutoOuServico: this line and the following ones read
                // it without a null check.
                item.CodigoDoProduto = itemDTO.ProdutoOuServico.CodigoDoProdutoDoFornecedor;
                item.Especificacoes = itemDTO.ProdutoOuServico?.Discriminacao;
                item.IdClassificaoDeProduto = itemDTO.ProdutoOuServico.IdLaudoDeQualidade;
                item.IdItem = itemDTO.ProdutoOuServico.IdItemDeEstoque;
                item.IdLote = itemDTO.ProdutoOuServico.IdLote;
                item.IdUnidade = itemDTO.ProdutoOuServico.IdUnidade;
                // A reference month is created only when the DTO has one; otherwise the item's
                // MesDeReferencia is set to null.
                item.MesDeReferencia = itemDTO.ProdutoOuServico.MesDeReferencia != null ? new MesDeReferenciaBO
                {
                    Mes = itemDTO.ProdutoOuServico.MesDeReferencia.Mes,
                    Ano = itemDTO.ProdutoOuServico.MesDeReferencia.Ano
                } : null;
                item.Quantidade = itemDTO.ProdutoOuServico.Quantidade;
                item.QuantidadeDescontos = itemDTO.ProdutoOuServico.QuantidadeDescontos;
                item.QuantidadeLiquida = itemDTO.ProdutoOuServico.QuantidadeLiquida;
                item.Valor = itemDTO.ProdutoOuServico.Valor;
                item.ValorAcrescimosEDescontos = itemDTO.ProdutoOuServico.ValorAcrescimosEDescontos;
                item.ValorDesconto = itemDTO.ProdutoOuServico.ValorDesconto;
                item.ValorFinalLiquido = itemDTO.ProdutoOuServico.ValorFinalLiquido;
                item.ValorFrete = itemDTO.ProdutoOuServico.ValorFrete;
                item.ValorLiquido = itemDTO.ProdutoOuServico.ValorLiquido;
                item.ValorOutrasDespesas = itemDTO.ProdutoOuServico.ValorOutrasDespesas;
                item.ValorRateioFrete = itemDTO.ProdutoOuServico.ValorRateioFrete;
                item.ValorSeguro = itemDTO.ProdutoOuServico.ValorSeguro;
                item.ValorUnitario = itemDTO.ProdutoOuServico.ValorUnitario;

                // The purchase-order block is optional; when absent, the ids and order number
                // become null and the average unit price becomes 0.
                item.IdItemDeOrdemDeCompra = itemDTO.OrdemDeCompra?.IdItemDaOrdem;
                item.IdMoedaDaOrdemDeCompra = itemDTO.OrdemDeCompra?.IdMoeda;
                item.IdUnidadeDeMedidaDaOrdemDeCompra = itemDTO.OrdemDeCompra?.IdUnidadeDeMedida;
                item.NumeroDoPedido = itemDTO.OrdemDeCompra?.NumeroDoPedido;
                item.ValorUnitarioMedioDaOrdemDeCompra = itemDTO.OrdemDeCompra?.ValorUnitarioMedio ?? 0;

                // Each tax group is optional. A missing group yields rate, base and value of 0 and
                // a null CST. For example, an item without IcmsSt gets AliquotaIcmsSt 0,
                // ValorBcIcmsSt 0 and ValorIcmsSt 0.
                item.AliquotaIcms = itemDTO.Icms?.Aliquota ?? 0;
                item.CstIcmsOrigem = itemDTO.Icms?.Cst;
                item.ValorBcIcms = itemDTO.Icms?.ValorBaseDeCalculo ?? 0;
                item.ValorIcms = itemDTO.Icms?.ValorDoTributo ?? 0;

                item.AliquotaIcmsSt = itemDTO.IcmsSt?.Aliquota ?? 0;
                item.ValorBcIcmsSt = itemDTO.IcmsSt?.ValorBaseDeCalculo ?? 0;
                item.ValorIcmsSt = itemDTO.IcmsSt?.ValorDoTributo ?? 0;

                // For IPI only the tax value is carried; the DTO's rate and base are not copied.
                item.ValorIpi = itemDTO.Ipi?.ValorDoTributo ?? 0;

                item.AliquotaPis = itemDTO.Pis?.Aliquota ?? 0;
                item.CstPis = itemDTO.Pis?.Cst;
                item.ValorBcPis = itemDTO.Pis?.ValorBaseDeCalculo ?? 0;
                item.ValorPis = itemDTO.Pis?.ValorDoTributo ?? 0;

                item.AliquotaPisSt = itemDTO.PisSt?.Aliquota ?? 0;
                item.ValorBcPisSt = itemDTO.PisSt?.ValorBaseDeCalculo ?? 0;
                item.ValorPisSt = itemDTO.PisSt?.ValorDoTributo ?? 0;

                item.AliquotaCofins = itemDTO.Cofins?.Aliquota ?? 0;
                item.CstCofins = itemDTO.Cofins?.Cst;
                item.ValorBcCofins = itemDTO.Cofins?.ValorBaseDeCalculo ?? 0;
                item.ValorCofins = itemDTO.Cofins?.ValorDoTributo ?? 0;

                item.AliquotaCofinsSt = itemDTO.CofinsSt?.Aliquota ?? 0;
                item.ValorCofinsSt = itemDTO.CofinsSt?.ValorDoTributo ?? 0;
                item.ValorBcCofinsSt = itemDTO.CofinsSt?.ValorBaseDeCalculo ?? 0;

                // Without CreditosFiscais every credit flag is false, so no ICMS, ICMS-ST or IPI
                // credit is marked for the item.
                item.GeraCreditoIcms = itemDTO.CreditosFiscais?.GeraCreditoIcms ?? false;
                item.GeraCreditoIcmsSt = itemDTO.CreditosFiscais?.GeraCreditoIcmsSt ?? false;
                item.GeraCreditoIpi = itemDTO.CreditosFiscais?.GeraCreditoIpi ?? false;

                // CFOP and destination CST stay null when the entry fiscal classification is
                // missing.
                item.CfopEntrada = itemDTO.ClassificacaoFiscalDeEntrada?.Cfop;
                item.CstIcmsDestino = itemDTO.ClassificacaoFiscalDeEntrada?.CstIcms;

                // The fixed-asset maintenance data is optional: the asset id and specialty become
                // null and the hour-meter reading becomes 0. Valida later checks these readings
                // against the asset history.
                item.IdItemDeImobilizado = itemDTO.ManutencaoDeImobilizado?.IdItemDeImobilizado;
                item.Especialidade = itemDTO.ManutencaoDeImobilizado?.Especialidade;
                item.LeituraHorimetro = itemDTO.ManutencaoDeImobilizado?.LeituraHorimetro ?? 0;

                item.Destino = itemDTO.Destino;
                item.Id = itemDTO.IdItem;
                item.IdLocalDeArmazenagem = itemDTO.IdLocalDeArmazenagem;
                item.IdNota = notaDTO.IdNota;
                // Master data on the linked stock item is touched only when the item resolves one.
                if (item.ItemDeEstoque != null)
                {
                    // For each of these fields, a null or whitespace-only value from the DTO keeps
                    // the current one. For example, a CodigoNcmDoProduto of spaces leaves the
                    // existing NCM unchanged.
                    item.ItemDeEstoque.CodigoExcecaoIpi = string.IsNullOrWhiteSpace(itemDTO.ProdutoOuServico?.CodigoExcecaoIpiDoProduto) ? item.ItemDeEstoque.CodigoExcecaoIpi : itemDTO.ProdutoOuServico.CodigoExcecaoIpiDoProduto;
                    item.ItemDeEstoque.CodigoNcm = string.IsNullOrWhiteSpace(itemDTO.ProdutoOuServico?.CodigoNcmDoProduto) ? item.ItemDeEstoque.CodigoNcm : itemDTO.ProdutoOuServico.CodigoNcmDoProduto;
                    // GTIN follows a stricter rule. It is only filled when the stock item has
                    // none, it never replaces an existing GTIN, and a supplier value equal to "SEM
                    // GTIN" in any letter case is ignored. For example, "sem gtin" upper-cases to
                    // "SEM GTIN" and is skipped.
                    item.ItemDeEstoque.GTIN = string.IsNullOrWhiteSpace(item.ItemDeEstoque.GTIN) && itemDTO.ProdutoOuServico?.GTINDoProduto != null && itemDTO.ProdutoOuServico.GTINDoProduto.ToUpper() != "SEM GTIN" ? itemDTO.ProdutoOuServico.GTINDoProduto : item.ItemDeEstoque.GTIN;
                    item.ItemDeEstoque.Cest = string.IsNullOrWhiteSpace(itemDTO.ProdutoOuServico?.Cest) ? item.ItemDeEstoque.Cest : itemDTO.ProdutoOuServico.Cest;
                    item.ItemDeEstoque.OrigemMercadoria = string.IsNullOrWhiteSpace(itemDTO.ProdutoOuServico?.OrigemMercadoria) ? item.ItemDeEstoque.OrigemMercadoria : itemDTO.ProdutoOuServico.OrigemMercadoria;
                }
                // A debit classification is built only when at least one debit exists; otherwise
                // the item's ClassificacaoContabil is not assigned here.
                if (itemDTO.Debitos != null && itemDTO.Debitos.Any())
                {
                    item.ClassificacaoContabil = new ClassificacaoContabilDTO
                    {
                        IdEmpresa = notaDTO.IdEmpresa,
                        Itens = new List<ClassificacaoContabilDTO.Item>()
                    };
                    foreach (var debito in itemDTO.Debitos)
                    {
                        var itemDebito = new ClassificacaoContabilDTO.Item
                        {
                            Valor = debito.Valor,
                            IdCentroDeCustos = debito.IdCentroDeCustos,
                            IdClienteFornecedor = debito.IdClienteFornecedor ?? 0,
                            IdContaContabil = debito.IdContaContabil,
                            IdImovelRural = debito.IdImovelRural,
                            IdUnidadeDeNegocio = debito.IdUnidadeDeNegocio
                        };
                        item.ClassificacaoContabil.Itens.Add(itemDebito);
                    }
                }
            }


            // Retentions are cleared before rebuilding, so a DTO with null or empty Retencoes
            // leaves none.
            RemoveRetencoes();

            if (notaDTO.Retencoes != null && notaDTO.Retencoes.Any())
            {
                // The percentage and value are summed across all retentions, but the base is taken
                // from the first one only. Example: retentions of 1.5% with 15 and 3% with 30 on a
                // base of 1000 give PercentagemTotal 4.5, ValorTotal 45 and ValorDaBaseDeCalculo
                // 1000.
                Retencoes.PercentagemTotal = notaDTO.Retencoes.Sum(r => r.Percentagem);
                Retencoes.ValorDaBaseDeCalculo = notaDTO.Retencoes.FirstOrDefault()?.ValorDaBaseDeCalculo ?? 0;
                Retencoes.ValorTotal = notaDTO.Retencoes.Sum(r => r.ValorDaRetencao);

                foreach (var retencaoDTO in notaDTO.Retencoes)
                {
                    var retencao = new Retencao
                    {
                        IdNota = notaDTO.IdNota,
                        NomeDoImposto = retencaoDTO.NomeDoImposto,
                        Percentagem = retencaoDTO.Percentagem,
                        Valor = retencaoDTO.ValorDaRetencao,
                    };
                    AdicionaRetencao(retencao);
                }
            }

            // Referenced invoices are replaced the same way: cleared, then re-added one per DTO
            // entry, each keeping either reference id as given.
            RemoveNotasReferenciadas();
            if (notaDTO.NotasReferenciadas != null && notaDTO.NotasReferenciadas.Any())
            {
                foreach (var notaReferenciadaDTO in notaDTO.NotasReferenciadas)
                {
                    var notaReferenciada = new NotaReferenciada
                    {
                        IdNotaDeFornecedorReferenciada = notaReferenciadaDTO.IdNotaDeFornecedorReferenciada,
                        IdNotaDeSaidaReferenciada = notaReferenciadaDTO.IdNotaDeSaidaReferenciada
                    };
                    AdicionaNotaReferenciada(notaReferenciada);
                }
            }
        }

        /// <summary>
        /// Valida returns normally only when every rule passes. Each failure adds a line, and one
        /// Exception carrying all the lines is thrown at the end. The local helpers at the bottom
        /// query repositorio on every call.
        /// </summary>
        public void Valida()
        {
            var erros = new StringBuilder();
            // If Y is the current year, dates are accepted only within years Y-100 through Y+100.
            // The future-date checks below narrow the upper limit further.
            var anoMinimo = DateTime.Today.Year - 100;
            var anoMaximo = DateTime.Today.Year + 100;
            if (this.DataDeEmissao.Year < anoMinimo || this.DataDeEmissao.Year > anoMaximo)
                erros.AppendLine("Data de emissão inválida!");
            if (this.DataDeEntrada.Year < anoMinimo || this.DataDeEntrada.Year > anoMaximo)
                erros.AppendLine("Data de entrada inválida!");
            // The comparison is against DateTime.Today, which is midnight. A value whose time of
            // day falls later today therefore counts as future.
            if (this.DataDeEntrada > DateTime.Today)
                erros.AppendLine("A data de entrada está no futuro!");
            if (this.DataDeEmissao > DateTime.Today)
                erros.AppendLine("A data de emissão está no futuro!");
            // A due date counts as given only when it is above DateTime.MinValue, the default
            // value. Because of the else, at most one due-date message is produced: the entry-date
            // comparison runs only when the emission-date rule did not fire. Each rule can be
            // waived by a profile permission.
            var isDataInformada = this.DataDeVencimento > DateTime.MinValue;
            if (isDataInformada && this.DataDeVencimento < this.DataDeEmissao && !isAceitarVencimentoInferiorADataDeEmissao())
                erros.AppendLine("Vencimento inferior à data de emissão!");
            else
            if (isDataInformada && this.DataDeVencimento < this.DataDeEntrada && !isAceitarVencimentoInferiorADataDeEntrada())
                erros.AppendLine("Vencimento inferior à data de entrada!");

            // The series is rejected when null, empty or only whitespace; a number of 0 is
            // rejected as well.
            if (this.NumeroNotaFiscal == 0 || string.IsNullOrEmpty(this.SerieNotaFiscal) || this.SerieNotaFiscal.Trim().Length == 0)
                erros.AppendLine("É necessário informar o número e série da nota fiscal!");
            if (this.IdTipoDeEntrada == 0)
                erros.AppendLine("Tipo de entrada não informado!");
            if (this.IdFornecedor == 0)
                erros.AppendLine("Fornecedor não informado!");
            // The CNPJ/CPF is required only when the parameter is on. It then fails when
            // DesformataCnpjCpf leaves an empty string, and Fornecedor must be loaded for this
            // read.
            if (isBloquearFornecedoresSemCnpjCpf() && this.Fornecedor.CnpjCpf.DesformataCnpjCpf().Length == 0)
                erros.AppendLine("O fornecedor não possui CNPJ/CPF!");
            if (!this.IdEmpresa.HasValue || this.IdEmpresa.Value == 0)
                erros.AppendLine("Destinatário não informado!");
            // Only the wording differs by IsVerticalAgricola; both cases reject an IdAnoAgricola
            // of 0.
            if (this.IdAnoAgricola == 0)
                erros.AppendLine(this.IsVerticalAgricola ? "Ano agrícola não informado!" : "Ano de competência não cadastrado!");
            // A zero net value is tolerated only for sales returns and for remittances or
            // transfers.
            if (this.ValorLiquido == 0 && !this.IsDevolucaoDeVenda && !this.IsRemessaOuTransferencia)
                erros.AppendLine("O valor total da nota não pode ser zero!");
            if (isUnidadeDeNegocioObrigatoria() && this.IdUnidadeDeNegocio == null)
                erros.AppendLine("Unidade de negócio não informada!");
            // Reimbursable-expense entries need a debit note id that is present and non-zero.
            if (this.TipoDeEntrada == TipoDeEntradaVO.DespesasReembolsaveis && (!this.IdNotaDeDebito.HasValue || this.IdNotaDeDebito.Value == 0))
                erros.AppendLine("Número da nota de débito não informado!");

            // Each item's exception message is split on '\n' with empty pieces dropped, and every
            // piece is prefixed with the item's 1-based position. For example, the third item
            // throwing "A\nB" adds "Item 3: A" and "Item 3: B". Validation continues with the next
            // item.
            for (var i = 0; i < this.Itens.Count; i++)
                try { this.Itens[i].Valida(this); }
                catch (Exception ex)
                {
                    foreach (var erro in ex.Message.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                        erros.AppendLine($"Item {i + 1}: {erro}");
                }

            // Names of stock items that require weighing are collected without duplicates. A
            // single message lists them, joined with ", ", when the invoice has no Pesagem.
            var itensComPesagemObrigatoria = this.Itens.Where(i => i.ItemDeEstoque != null && i.ItemDeEstoque.PesagemObrigatoria).Select(i => i.ItemDeEstoque.Nome).Distinct().ToList();
            if (itensComPesagemObrigatoria.Any() && this.Pesagem == null)
                erros.AppendLine($"A pesagem de {itensComPesagemObrigatoria.FromList(", ")} é obrigatória!");
            // Items linked to a purchase order need an entry type compatible with orders; the
            // bonus entry type is exempt by Id comparison.
            if (this.Itens.Any(i => i.IdOrdemDeCompra.HasValue) && !this.TipoDeEntrada.IsCompativelComOrdemDeCompra && IdTipoDeEntrada != TipoDeEntradaVO.Bonificacao.Id)
                erros.AppendLine("O tipo de entrada informado não é compatível com ordens de compras!");
            // The missing-order error needs all of the following: order validation is on, the type
            // is order-compatible, some item lacks an order item id, the user lacks the
            // permission, and SituacaoDeCompraSemOrdem is not set.
            if (this.IsValidarNotaContraOrdemDeCompra && this.TipoDeEntrada.IsCompativelComOrdemDeCompra)
            {
                if (this.Itens.Any(i => !i.IdItemDeOrdemDeCompra.HasValue) && !isPossuiPermissaoParaLancarNotaSemVinculoComOC())
                {
                    if (!SituacaoDeCompraSemOrdem.HasValue)
                    {
                        erros.AppendLine("Ordem de compra não informada!");
                    }
                }
            }

            // Orders are loaded once for the distinct ids. Associa runs before the loop reads
            // ordem.Fornecedor.
            var idOrdens = this.Itens.Where(i => i.IdOrdemDeCompra.HasValue).Select(i => i.IdOrdemDeCompra.Value).Distinct().ToList();
            if (idOrdens.Any())
            {
                var ordens = repositorio.OrdensDeCompras.ListaOrdens(idOrdens);
                repositorio.Associa(ordens);

                // An order from another supplier is accepted only when the parameter is on and
                // both suppliers are legal entities with the same CNPJ root. For example, with the
                // parameter on, two Juridica suppliers sharing RaizDoCnpj pass; if any of these
                // conditions is false, the error is added.
                foreach (var ordem in ordens)
                    if (ordem.IdFornecedor != IdFornecedor && (!isPermitirMesmaRaizDeCnpj() || !Fornecedor.Juridica || !ordem.Fornecedor.Juridica || Fornecedor.RaizDoCnpj != ordem.Fornecedor.RaizDoCnpj))
                        erros.AppendLine($"A ordem de compra {ordem.Id} não é do fornecedor emitente da nota fiscal!");
            }

            // Hour-meter readings are checked only when the parameter is on and maintenance
            // entries exist. Every entry must have IdItemDeImobilizado set, since .Value is read.
            if (this.ManutencoesDeAtivoFixo.Any() && isHorimetroObrigatorio())
            {
                var itensDoImobilizado = this.ManutencoesDeAtivoFixo;
                var idImobilizados = itensDoImobilizado.Select(m => m.IdItemDeImobilizado.Value).Distinct().ToList();
                // ToDictionary throws ArgumentException on a repeated key, so ListaHistoricos must
                // return at most one history per asset.
                var historicos = repositorio.HistoricosDeHorimetrosOdometros.ListaHistoricos(idImobilizados).ToDictionary(h => h.Item.Id);
                foreach (var item in itensDoImobilizado)
                {
                    // Assets with no history are skipped, so their readings are not checked at
                    // all.
                    if (historicos.ContainsKey(item.IdItemDeImobilizado.Value))
                    {
                        var historico = historicos[item.IdItemDeImobilizado.Value];
                        // History errors are appended without an item prefix, and the loop
                        // continues to the remaining assets.
                        try { historico.Valida(this.DataDeEntrada, item.LeituraHorimetro); }
                        catch (Exception ex) { erros.AppendLine(ex.Message); };
                    }
                }
            }

            // Nothing is thrown when no rule failed; otherwise the message holds every collected
            // line.
            if (erros.Length > 0)
                throw new Exception(erros.ToString());

            // With no session user this returns true, so the rule is waived. Otherwise it returns
            // true only when the user's profile has the permission record.
            bool isAceitarVencimentoInferiorADataDeEmissao()
            {
                var usuario = this.repositorio.Usuarios.ConsultaUsuarioDaSessao();
                if (usuario == null) return true;
                var permissao = this.repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 1122);
                return permissao != null;
            }

            bool isAceitarVencimentoInferiorADataDeEntrada()
            {
                var usuario = this.repositorio.Usuarios.ConsultaUsuarioDaSessao();
                if (usuario == null) return true;
                var permissao = this.repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 1120);
                return permissao != null;
            }

            // The parameter helpers read the system parameter afresh each time they are called.
            bool isBloquearFornecedoresSemCnpjCpf()
            {
                return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("BLOQUEAR_FORNECEDORES_SEM_CNPJ_CPF");
            }

            bool isUnidadeDeNegocioObrigatoria()
            {
                return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CLASSIFICAR_TITULOS_POR_UNIDADE_DE_NEGOCIO");
            }

            bool isPermitirMesmaRaizDeCnpj()
            {
                return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("PERMITIR_VINCULACAO_DE_OC_PELA_RAIZ_DO_CNPJ");
            }

            bool isHorimetroObrigatorio()
            {
                return repositorio.ParametrosDeSistema.ValorDeParametroAsBool("HORIMETRO_OBRIGATORIO_MANUTENCOES");
            }

            // Same pattern as the other permission helpers: no session user means allowed,
            // otherwise the profile must have the permission record.
            bool isPossuiPermissaoParaLancarNotaSemVinculoComOC()
            {
                var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
                if (usuario == null) return true;
                var permissao = repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil, 122);
                return permissao != null;
            }
        }
    }
}
