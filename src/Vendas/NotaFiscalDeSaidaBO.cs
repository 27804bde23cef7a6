/*
 * Keeps an outgoing invoice in step with its installments, its electronic-invoice (NF-e) events,
 * its stock movements and its accounting entries. AtualizaDuplicatas rebuilds the installments
 * from a proposal and spreads any gap against the order across them. The Registra methods each add
 * an event and most also set SituacaoNFe; cancellation also clears links and asks the shared
 * repositorio to delete the stock, accounting and receivable records tied to this note. Valida
 * gathers its problems into one exception. GeraSaidasDeEstoque and GeraEntradasEmEstoque turn
 * items into stock movements, and ContabilizaSaidasDeEstoque turns the items' movements into an
 * accounting entry.
 */
using Domain.Agricultura;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Financeiro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataTransfer.DTO;
using Domain.Evento;
using Infra.TypeExtension;

namespace Domain.Vendas
{
	public partial class NotaFiscalDeSaidaBO : BasicBO
	{
		public void AtualizaDuplicatas(AlteracaoDeDuplicatasDTO alteracao)
		{
			// Existing installments are indexed by receivable id before the list is cleared. A
			// proposal whose Id is positive and matches then reuses the same object and keeps its
			// other fields; any other proposal gets a new object.
			Dictionary<int, Duplicata> duplicatasRecebidasPorId = Duplicatas.ToDictionary(d => d.IdContaAReceber);
			// Everything is removed first, so the result follows the proposal's order and any
			// installment left out of the proposal is dropped.
			RemoveDuplicatas(Duplicatas.ToList());
			foreach (AlteracaoDeDuplicatasDTO.DuplicataDTO duplicataDTO in alteracao.DuplicatasPropostas)
			{
				Duplicata duplicata = ((duplicataDTO.Id > 0 && duplicatasRecebidasPorId.ContainsKey(duplicataDTO.Id)) ? duplicatasRecebidasPorId[duplicataDTO.Id] : new Duplicata());
				duplicata.DataVencimento = duplicataDTO.DataVencimento;
				duplicata.IdContaAReceber = duplicataDTO.Id;
				duplicata.IdNota = Id;
				// Every installment gets the same unit: the parent (IdUnidadeMae) of the first
				// item's credit-coding unit. It is null when there are no items, the first item
				// has no coding, or the coding has no unit.
				duplicata.IdUnidadeDeNegocio = ((!Itens.Any() || Itens.First().CodificacaoDoCredito == null || !Itens.First().CodificacaoDoCredito.IdUnidadeDeNegocio.HasValue) ? default(int?) : Itens.First().CodificacaoDoCredito.UnidadeDeNegocio.IdUnidadeMae);
				duplicata.NumeroParcela = duplicataDTO.NumeroParcela;
				duplicata.ValorPrincipal = duplicataDTO.Valor;
				duplicata.ValorDasRetencoes = duplicataDTO.ValorDasRetencoes;
				AdicionaDuplicata(duplicata);
			}
			// The order adjustment only applies to an invoice-type note that has installments and
			// a linked order.
			if (IsNotaFiscalFatura && Duplicatas.Any() && Pedido != null)
			{
				// Example: order total 1000 and net value 950 give a difference of 50, which
				// becomes an addition to receive. A net value of 1030 gives -30, which becomes a
				// discount of 30.
				decimal diferencaParaOPedido = Pedido.ValorTotal - ValorLiquido;
				decimal valorAMaiorQueOPedido = ((diferencaParaOPedido > 0m) ? diferencaParaOPedido : 0m);
				decimal valorAMenorQueOPedido = ((diferencaParaOPedido < 0m) ? (-diferencaParaOPedido) : 0m);
				// Receipts already posted against these receivables are loaded so that additions
				// already received and discounts already granted are subtracted. The results can
				// turn negative when more was already received.
				List<RecebimentoDeTituloBO> recebimentos = (IdsContasAReceber.Any() ? repositorio.RecebimentosDeTitulos.ListaRecebimentosDosTitulos(IdsContasAReceber) : new List<RecebimentoDeTituloBO>());
				decimal acrescimosJaRecebidos = (recebimentos.Any() ? recebimentos.Sum(r => r.ValorDeOutrosAcrescimos) : 0m);
				decimal descontosJaConcedidos = (recebimentos.Any() ? recebimentos.Sum(r => r.ValorDosDescontos) : 0m);
				decimal acrescimosAReceber = valorAMaiorQueOPedido - acrescimosJaRecebidos;
				decimal descontosAAplicar = valorAMenorQueOPedido - descontosJaConcedidos;
				// The test uses the raw gaps, not the amounts net of receipts. With no gap, the
				// installments' addition and discount fields are not touched, so reused
				// installments keep their earlier values.
				if (valorAMaiorQueOPedido > 0m || valorAMenorQueOPedido > 0m)
				{
					foreach (Duplicata duplicata in Duplicatas)
					{
						// Shares follow the principal. Example: installments of 600 and 400 with
						// 50 in additions get 30 and 20.
						decimal proporcao = duplicata.ValorPrincipal / ValorTotalDasDuplicatas;
						duplicata.ValorDosAcrescimosAReceber = decimal.Round(acrescimosAReceber * proporcao, 2);
						duplicata.ValorDosDescontosAAplicar = decimal.Round(descontosAAplicar * proporcao, 2);
					}
					// Rounding each share to cents can leave a remainder, which goes to the last
					// installment. Example: 10 spread over three installments of 100 gives 3.33
					// each, and the last one gets the leftover 0.01.
					decimal residuoDosAcrescimos = acrescimosAReceber - Duplicatas.Sum(d => d.ValorDosAcrescimosAReceber);
					decimal residuoDosDescontos = descontosAAplicar - Duplicatas.Sum(d => d.ValorDosDescontosAAplicar);
					Duplicatas.Last().ValorDosAcrescimosAReceber += residuoDosAcrescimos;
					Duplicatas.Last().ValorDosDescontosAAplicar += residuoDosDescontos;
				}
			}
		}

		public void RegistraEnvioDeNFe(string numeroDoRecibo, string xmlEnvio)
		{
			// The submission event stores the XML that was sent, under situation code "000".
			Evento evento = new Evento
			{
				CodigoSituacao = "000",
				DataEHora = DateTime.Now,
				IdNota = Id,
				NomeEvento = "NFe enviada à Sefaz",
				ArquivoXml = xmlEnvio
			};
			// The status becomes "Enviada" only when a receipt number came back. NumeroReciboSefaz
			// is overwritten even when the number is null.
			SituacaoNFe = ((numeroDoRecibo != null) ? "Enviada" : SituacaoNFe);
			NumeroReciboSefaz = numeroDoRecibo;
			AdicionaEvento(evento);
		}

		public void RegistraAutorizacaoDeUsoDeNFe(NotaFiscalDeSaidaDTO.EventoDTO eventoDTO)
		{
			// Both checks run before any state changes, so a rejected call leaves the note as it
			// was.
			if (eventoDTO.ChaveDeAcesso == null)
			{
				throw new Exception("Chave de acesso não informada!");
			}
			if (eventoDTO.ArquivoXml == null)
			{
				throw new Exception("O arquivo xml está vazio!");
			}
			// Unlike the other events, this one carries no XML; the authorized XML is kept on the
			// note itself.
			Evento evento = new Evento
			{
				CodigoSituacao = eventoDTO.CodigoSituacao,
				DataEHora = DateTime.Now,
				IdNota = Id,
				NomeEvento = eventoDTO.NomeEvento,
				NumeroProtocolo = eventoDTO.NumeroProtocolo
			};
			SituacaoNFe = "Autorizada";
			ChaveDeAcesso = eventoDTO.ChaveDeAcesso;
			ArquivoXml = eventoDTO.ArquivoXml;
			AdicionaEvento(evento);
		}

		public void RegistraRejeicaoDeNFe(NotaFiscalDeSaidaDTO.EventoDTO eventoDTO)
		{
			// A rejection only changes the status and logs the returned XML; the access key and
			// receipt are kept.
			Evento evento = new Evento
			{
				ArquivoXml = eventoDTO.ArquivoXml,
				CodigoSituacao = eventoDTO.CodigoSituacao,
				DataEHora = DateTime.Now,
				IdNota = Id,
				NomeEvento = eventoDTO.NomeEvento,
				NumeroProtocolo = eventoDTO.NumeroProtocolo
			};
			SituacaoNFe = "Rejeitada";
			AdicionaEvento(evento);
		}

		public void RegistraCancelamentoDeNFe(NotaFiscalDeSaidaDTO.EventoDTO eventoDTO)
		{
			Evento evento = new Evento
			{
				CodigoSituacao = eventoDTO.CodigoSituacao,
				DataEHora = DateTime.Now,
				IdNota = Id,
				NomeEvento = eventoDTO.NomeEvento
			};
			SituacaoNFe = "Cancelada";
			// The weighing, grain-contract and load-ticket links are released so those records can
			// be used again.
			IdPesagem = null;
			foreach (Item item in Itens)
			{
				item.IdContratoDeVendaDeGraos = null;
				item.IdRomaneio = null;
			}
			AdicionaEvento(evento);
			// Records are deleted by origin name plus note id. These names must match the Origem
			// values used when the records are created, such as "Nota Fiscal de Saída" in the
			// stock methods and "Baixa de Estoque NF Saída" in ContabilizaSaidasDeEstoque.
			repositorio.MovimentosDeEstoque.ExcluiMovimentos("Nota Fiscal de Saída", Id);
			repositorio.LancamentosContabeis.Exclui("Nota Fiscal de Saída", Id);
			repositorio.LancamentosContabeis.Exclui("Baixa de Estoque NF Saída", Id);
			repositorio.LancamentosContabeis.Exclui("Embarque Direto NF Saída", Id);
			if (!Duplicatas.Any())
			{
				return;
			}
			List<int> list = Duplicatas.Select((Duplicata d) => d.IdContaAReceber).ToList();
			List<ContaAReceberBO> list2 = repositorio.ContasAReceber.Lista(list);
			// Any amount already received on any installment blocks the cancellation. The check
			// runs after the status change and the stock and accounting deletions above have been
			// requested.
			if (list2.Any((ContaAReceberBO c) => c.ValorRecebido != 0m))
			{
				throw new Exception("Não é possível cancelar a nota fiscal, pois existem recebimentos vinculados às parcelas!");
			}
			repositorio.ContasAReceber.Exclui(list2);
		}

		public void RegistraCartaDeCorrecaoDeNFe(NotaFiscalDeSaidaDTO.EventoDTO eventoDTO)
		{
			// A correction letter is only logged; the status and the note's fields stay as they
			// are.
			Evento evento = new Evento
			{
				ArquivoXml = eventoDTO.ArquivoXml,
				CodigoSituacao = eventoDTO.CodigoSituacao,
				DataEHora = DateTime.Now,
				IdNota = Id,
				NomeEvento = eventoDTO.NomeEvento,
				NumeroProtocolo = eventoDTO.NumeroProtocolo
			};
			AdicionaEvento(evento);
		}

		public Evento RegistraAverbacaoDeExportacao(ResumoNFeDTO resumoNFe)
		{
			// The event time comes from the summary's receipt date, not the current clock. The
			// event is returned so the caller can use it.
			Evento evento = new Evento
			{
				ArquivoXml = resumoNFe.ArquivoXml,
				CodigoSituacao = resumoNFe.CodigoManifestacao.ToString(),
				DataEHora = resumoNFe.DataDoRecebimento,
				IdNota = Id,
				NomeEvento = Constants.VO.TipoDeEventoNFeVO.AverbacaoDeExportacao.Nome,
				NumeroProtocolo = resumoNFe.NumeroDoProtocolo,
				TipoDeEvento = resumoNFe.TipoDeEvento
			};
			AdicionaEvento(evento);
			return evento;
		}

		public void Valida()
		{
			// Each problem is appended here and one exception listing all of them is thrown at the
			// end, so the user sees every error at once.
			StringBuilder stringBuilder = new StringBuilder();
			string vertical = repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL");
			// A number that converts to zero is rejected unless the state registration numbers
			// notes automatically.
			if ((InscricaoEstadual == null || !InscricaoEstadual.IsNumeracaoAutomatica) && NumeroNotaFiscal.ToLong() == 0)
			{
				stringBuilder.AppendLine("Número de nota inválido!");
			}
			if (SerieNotaFiscal == null || SerieNotaFiscal.Trim().Length == 0)
			{
				stringBuilder.AppendLine("Série inválida!");
			}
			if (IdNaturezaDeOperacao == 0)
			{
				stringBuilder.AppendLine("Natureza da operação não informada");
			}
			// Any time from midnight tomorrow onward is rejected; any hour today is accepted.
			if (DataDeEmissao >= DateTime.Today.AddDays(1.0))
			{
				stringBuilder.AppendLine("Data de emissão está no futuro!");
			}
			if (IdEmpresa == 0)
			{
				stringBuilder.AppendLine("Emitente não informado!");
			}
			if (IdCliente == 0)
			{
				stringBuilder.AppendLine("Destinatário não informado!");
			}
			for (int i = 0; i < Itens.Count; i++)
			{
				Item item = Itens[i];
				try
				{
					// Item errors are caught and labelled with a 1-based position, so validation
					// goes on to the remaining items.
					item.Valida(vertical, this);
				}
				catch (Exception ex)
				{
					stringBuilder.AppendLine(string.Format("Item {0} inválido:", i + 1));
					stringBuilder.AppendLine(ex.Message);
				}
			}
			for (int j = 0; j < Duplicatas.Count; j++)
			{
				Duplicata duplicata = Duplicatas[j];
				try
				{
					duplicata.Valida();
				}
				catch (Exception ex)
				{
					stringBuilder.AppendLine(string.Format("Parcela {0} inválida:", j + 1));
					stringBuilder.AppendLine(ex.Message);
				}
			}
			// Only the agricultural vertical requires a crop year and a state registration.
			if (vertical == "Agrícola")
			{
				if (!IdAnoAgricola.HasValue)
				{
					stringBuilder.AppendLine("Ano agrícola não informado!");
				}
				if (!IdInscricaoEstadual.HasValue || IdInscricaoEstadual.Value == 0)
				{
					stringBuilder.AppendLine("Inscrição estadual não informada!");
				}
			}
			// The installments must add up to the net value minus retentions, unless they add up
			// to zero. Example: net 1000 with 50 in retentions requires installments totalling
			// 950.
			if (IsNotaFiscalFatura && ValorTotalDasDuplicatas != ValorLiquido - ValorTotalDasRetencoes && ValorTotalDasDuplicatas != decimal.Zero)
			{
				stringBuilder.AppendLine("Valor das parcelas difere do valor líquido da nota!");
			}
			if (stringBuilder.Length > 0)
			{
				throw new Exception(stringBuilder.ToString());
			}
		}

		public List<EventoBO> GeraSaidasDeEstoque(IEnumerable<FichaDeEstoqueBO> fichasDeEstoque)
		{
			// The user id falls back to 0 when there is no session user.
			int idUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao()?.Id ?? 0;
			foreach (Item item in ItensComIndicacaoDeLocalDeArmazenagem)
			{
				if (!item.IdItem.HasValue)
				{
					throw new Exception("Item de estoque não informado para " + item.Especificacoes + "!");
				}
				if (!item.IdUnidadeDeMedida.HasValue)
				{
					throw new Exception("Unidade de medida não informada para " + item.Especificacoes + "!");
				}
				int? idUnidadeBasicaDoItem = repositorio.UnidadesDeMedida.ConsultaUnidade(item.ItemDeEstoque.IdUnidade).IdUnidadeBasica;
				// Accepted units are the stock unit, units based on it, its own base unit, and
				// other units that share that base.
				List<int> idsDeUnidadesCompativeis = (from u in repositorio.UnidadesDeMedida.ListaUnidades()
					where u.Id == item.ItemDeEstoque.IdUnidade || u.IdUnidadeBasica == item.ItemDeEstoque.IdUnidade || (idUnidadeBasicaDoItem.HasValue && u.IdUnidadeBasica == idUnidadeBasicaDoItem) || u.Id == idUnidadeBasicaDoItem
					select u.Id).ToList();
				if (!idsDeUnidadesCompativeis.Contains(item.IdUnidadeDeMedida.Value))
				{
					throw new Exception("A unidade de medida " + item.UnidadeDeMedida.Abreviatura + " não é compatível com " + item.ItemDeEstoque.Unidade.Abreviatura + "!");
				}
				// The stock card must match the item, location and lot. An item without a lot only
				// matches a card whose lot is null.
				FichaDeEstoqueBO fichaDeEstoque = fichasDeEstoque.FirstOrDefault(f => f.IdItemDeEstoque == item.IdItem.Value && f.IdLocalDeArmazenagem == item.IdLocalDeArmazenagem.Value && f.IdLote == item.Lote?.Id);
				if (fichaDeEstoque == null)
				{
					throw new Exception(string.Format("Ficha de estoque do produto {0} não encontrada!", item.IdItem.Value));
				}
				// A zero multiple is treated as 1 so that the division below cannot fail.
				decimal multiploDaUnidadeDoItem = ((item.ItemDeEstoque.Unidade.Multiplo == 0m) ? 1m : item.ItemDeEstoque.Unidade.Multiplo);
				// The factor converts the item's unit into the stock unit. Example: stock in kg
				// (multiple 1) sold in 60 kg sacks (multiple 60) gives 60, so 10 sacks leave 600
				// kg, rounded to cents.
				decimal multiplo = item.IdUnidadeDeMedida == item.ItemDeEstoque.IdUnidade ? 1m : item.UnidadeDeMedida.Multiplo / multiploDaUnidadeDoItem;
				FichaDeEstoqueBO.Item saida = new FichaDeEstoqueBO.Item
				{
					DataEHora = DateTime.Now,
					DataReferencia = DataDeSaida.Date,
					Historico = "NF " + NumeroNotaFiscal + "/" + SerieNotaFiscal.Trim() + " " + NaturezaDeOperacao.Descricao.Trim() + " A " + Cliente.Nome.Trim(),
					IdItemDeEstoque = item.IdItem.Value,
					IdLocalDeArmazenagem = item.IdLocalDeArmazenagem.Value,
					IdLote = item.Lote?.Id,
					IdOrigem = Id,
					IdUnidadeDeMedida = item.ItemDeEstoque.IdUnidade,
					IdUnidadeDeVolume = item.IdUnidadeDeMedida.Value,
					IdUsuario = idUsuario,
					Multiplo = multiplo,
					Natureza = "SAIDA",
					NumeroDeVolumes = item.Quantidade,
					NumeroDocumento = "NF " + NumeroNotaFiscal,
					Origem = "Nota Fiscal de Saída",
					QuantidadeMovimento = decimal.Round(item.Quantidade * multiplo, 2),
					Repositorio = repositorio
				};
				// This only appends the movement; balances change when Recalcula runs below.
				fichaDeEstoque.Itens.Add(saida);
			}
			StringBuilder stringBuilder = new StringBuilder();
			List<EventoBO> eventos = new List<EventoBO>();
			// Every card passed in is recalculated, not only the ones touched here. Errors are
			// collected across all cards and thrown together.
			foreach (FichaDeEstoqueBO ficha in fichasDeEstoque)
			{
				try
				{
					List<EventoBO> eventosDaFicha = ficha.Recalcula();
					if (eventosDaFicha.Any())
					{
						eventos.AddRange(eventosDaFicha);
					}
				}
				catch (Exception ex)
				{
					stringBuilder.AppendLine(ex.Message);
				}
			}
			if (stringBuilder.Length > 0)
			{
				throw new Exception(stringBuilder.ToString());
			}
			return eventos;
		}

		/// <summary>
		/// Builds incoming movements without saving them. The unit check here is narrower than for
		/// outgoing stock: only the stock unit itself or a unit based directly on it is accepted.
		/// </summary>
		public List<MovimentoDeEstoqueBO> GeraEntradasEmEstoque()
		{
			List<MovimentoDeEstoqueBO> entradas = new List<MovimentoDeEstoqueBO>();
			foreach (Item item in ItensComIndicacaoDeLocalDeArmazenagem)
			{
				if (!item.IdItem.HasValue)
				{
					throw new Exception("Item de estoque não informado para " + item.Especificacoes + "!");
				}
				if (!item.IdUnidadeDeMedida.HasValue)
				{
					throw new Exception("Unidade de medida não informada para " + item.Especificacoes + "!");
				}
				if (item.UnidadeDeMedida.Id != item.ItemDeEstoque.IdUnidade && (!item.UnidadeDeMedida.IdUnidadeBasica.HasValue || item.UnidadeDeMedida.IdUnidadeBasica.Value != item.ItemDeEstoque.IdUnidade))
				{
					throw new Exception("A unidade de medida " + item.UnidadeDeMedida.Abreviatura + " não é compatível com " + item.ItemDeEstoque.Unidade.Abreviatura + "!");
				}
				// The unit's own multiple is used as the factor, with no division by the stock
				// unit's multiple.
				decimal multiplo = item.IdUnidadeDeMedida == item.ItemDeEstoque.IdUnidade ? 1m : item.UnidadeDeMedida.Multiplo;
				decimal quantidade = decimal.Round(item.Quantidade * multiplo, 2);
				MovimentoDeEstoqueBO entrada = new MovimentoDeEstoqueBO
				{
					DataEHora = DateTime.Now,
					DataReferencia = DataDeSaida.Date,
					Historico = "NF " + NumeroNotaFiscal + "/" + SerieNotaFiscal.Trim() + " " + NaturezaDeOperacao.Descricao.Trim() + " DE " + Cliente.Nome.Trim(),
					IdItem = item.IdItem.Value,
					IdLocal = item.IdLocalDeArmazenagem.Value,
					IdOrigem = Id,
					IdUnidadeDeMedida = item.ItemDeEstoque.IdUnidade,
					IdUnidadeDeVolume = item.IdUnidadeDeMedida.Value,
					IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao()?.Id ?? 0,
					Multiplo = multiplo,
					Natureza = "ENTRADA",
					NumeroDeVolumes = item.Quantidade,
					NumeroDocumento = "NF " + NumeroNotaFiscal,
					IdLote = item.Lote?.Id,
					Origem = "Nota Fiscal de Saída",
					Quantidade = quantidade,
					Valor = item.ValorLiquido,
					CustoMedio = ((quantidade == 0m) ? 0m : decimal.Round(item.ValorLiquido / quantidade, 4)),
					Repositorio = repositorio
				};
				entradas.Add(entrada);
			}
			return entradas;
		}

		public LancamentoContabilBO ContabilizaSaidasDeEstoque()
		{
			// Returns produce no stock-issue entry, so callers must handle null.
			if (IsDevolucao)
			{
				return null;
			}
			LancamentoContabilBO lancamento = new LancamentoContabilBO
			{
				DataReferencia = DataDeSaida.Date,
				Historico = "NF " + NumeroNotaFiscal + "/" + SerieNotaFiscal.Trim() + " " + NaturezaDeOperacao.Descricao.Trim() + " A " + Cliente.Nome.Trim(),
				IdAnoAgricola = (IdAnoAgricola ?? 0),
				IdEmpresa = IdEmpresa,
				IdOrigem = Id,
				Origem = "Baixa de Estoque NF Saída",
				Repositorio = repositorio
			};
			// Credits only cover items that have a stock movement. The debit loop reads
			// MovimentoDeEstoque for every stored item, so movements must be attached before this
			// is called.
			List<Item> itensComMovimento = Itens.Where(i => i.MovimentoDeEstoque != null).ToList();
			foreach (Item item in ItensComIndicacaoDeLocalDeArmazenagem)
			{
				NaturezaDeOperacaoBO.RegraDeContabilizacaoBO regra = NaturezaDeOperacao.ObtemRegraDeContabilizacao(item.ItemDeEstoque);
				// The debit account comes from the operation's rule, then the crop's cost-of-goods
				// account, then ContaCmvGeral. The business unit comes from the credit coding,
				// then the storage location.
				LancamentoContabilBO.Partida debito = new LancamentoContabilBO.Partida
				{
					IdContaContabil = regra?.IdContaDebitoMovEstoque ?? (item.ItemDeEstoque.Cultura?.ContaCmv?.Id ?? ContaCmvGeral.Id),
					IdUnidadeDeNegocios = item.CodificacaoDoCredito?.IdUnidadeDeNegocio ?? item.LocalDeArmazenagem.IdUnidadeDeNegocio,
					ValorDebito = item.MovimentoDeEstoque.Valor
				};
				lancamento.AdicionaPartida(debito);
			}
			foreach (Item item in itensComMovimento)
			{
				// The credit goes to the stock group's account, for the same movement value as the
				// debit.
				LancamentoContabilBO.Partida credito = new LancamentoContabilBO.Partida
				{
					IdContaContabil = item.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
					ValorCredito = item.MovimentoDeEstoque.Valor
				};
				lancamento.AdicionaPartida(credito);
			}
			// The entry's value is the total of the debits. The partidas are consolidated before
			// Valida checks the entry.
			lancamento.Valor = lancamento.Debitos.Sum(d => d.ValorDebito.Value);
			lancamento.ConsolidaPartidas();
			lancamento.Valida();
			return lancamento;
		}
	}
}
