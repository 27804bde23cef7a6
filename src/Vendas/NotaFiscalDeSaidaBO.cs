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
			Dictionary<int, Duplicata> duplicatasRecebidasPorId = Duplicatas.ToDictionary((Duplicata d) => d.IdContaAReceber);
			RemoveDuplicatas(Duplicatas.ToList());
			foreach (AlteracaoDeDuplicatasDTO.DuplicataDTO duplicataDTO in alteracao.DuplicatasPropostas)
			{
				Duplicata duplicata = ((duplicataDTO.Id > 0 && duplicatasRecebidasPorId.ContainsKey(duplicataDTO.Id)) ? duplicatasRecebidasPorId[duplicataDTO.Id] : new Duplicata());
				duplicata.DataVencimento = duplicataDTO.DataVencimento;
				duplicata.IdContaAReceber = duplicataDTO.Id;
				duplicata.IdNota = base.Id;
				duplicata.IdUnidadeDeNegocio = ((!Itens.Any() || Itens.First().CodificacaoDoCredito == null || !Itens.First().CodificacaoDoCredito.IdUnidadeDeNegocio.HasValue) ? default(int?) : Itens.First().CodificacaoDoCredito.UnidadeDeNegocio.IdUnidadeMae);
				duplicata.NumeroParcela = duplicataDTO.NumeroParcela;
				duplicata.ValorPrincipal = duplicataDTO.Valor;
				duplicata.ValorDasRetencoes = duplicataDTO.ValorDasRetencoes;
				AdicionaDuplicata(duplicata);
			}
			if (IsNotaFiscalFatura && Duplicatas.Any() && Pedido != null)
			{
				decimal num = Pedido.ValorTotal - ValorLiquido;
				decimal num2 = ((num > 0m) ? num : 0m);
				decimal num3 = ((num < 0m) ? (-num) : 0m);
				List<RecebimentoDeTituloBO> list = (IdsContasAReceber.Any() ? repositorio.RecebimentosDeTitulos.ListaRecebimentosDosTitulos(IdsContasAReceber) : new List<RecebimentoDeTituloBO>());
				decimal num4 = (list.Any() ? list.Sum((RecebimentoDeTituloBO r) => r.ValorDeOutrosAcrescimos) : 0m);
				decimal num5 = (list.Any() ? list.Sum((RecebimentoDeTituloBO r) => r.ValorDosDescontos) : 0m);
				decimal num6 = num2 - num4;
				decimal num7 = num3 - num5;
				if (num2 > 0m || num3 > 0m)
				{
					foreach (Duplicata duplicata2 in Duplicatas)
					{
						decimal num8 = duplicata2.ValorPrincipal / ValorTotalDasDuplicatas;
						duplicata2.ValorDosAcrescimosAReceber = decimal.Round(num6 * num8, 2);
						duplicata2.ValorDosDescontosAAplicar = decimal.Round(num7 * num8, 2);
					}
					decimal num9 = num6 - Duplicatas.Sum((Duplicata d) => d.ValorDosAcrescimosAReceber);
					decimal num10 = num7 - Duplicatas.Sum((Duplicata d) => d.ValorDosDescontosAAplicar);
					Duplicatas.Last().ValorDosAcrescimosAReceber += num9;
					Duplicatas.Last().ValorDosDescontosAAplicar += num10;
				}
			}
		}

		public void RegistraEnvioDeNFe(string numeroDoRecibo, string xmlEnvio)
		{
			Evento evento = new Evento
			{
				CodigoSituacao = "000",
				DataEHora = DateTime.Now,
				IdNota = Id,
				NomeEvento = "NFe enviada à Sefaz",
				ArquivoXml = xmlEnvio
			};
			SituacaoNFe = ((numeroDoRecibo != null) ? "Enviada" : SituacaoNFe);
			NumeroReciboSefaz = numeroDoRecibo;
			AdicionaEvento(evento);
		}

		public void RegistraAutorizacaoDeUsoDeNFe(NotaFiscalDeSaidaDTO.EventoDTO eventoDTO)
		{
			if (eventoDTO.ChaveDeAcesso == null)
			{
				throw new Exception("Chave de acesso não informada!");
			}
			if (eventoDTO.ArquivoXml == null)
			{
				throw new Exception("O arquivo xml está vazio!");
			}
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
			IdPesagem = null;
			foreach (Item item in Itens)
			{
				item.IdContratoDeVendaDeGraos = null;
				item.IdRomaneio = null;
			}
			AdicionaEvento(evento);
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
			if (list2.Any((ContaAReceberBO c) => c.ValorRecebido != 0m))
			{
				throw new Exception("Não é possível cancelar a nota fiscal, pois existem recebimentos vinculados às parcelas!");
			}
			repositorio.ContasAReceber.Exclui(list2);
		}

		public void RegistraCartaDeCorrecaoDeNFe(NotaFiscalDeSaidaDTO.EventoDTO eventoDTO)
		{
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
			StringBuilder stringBuilder = new StringBuilder();
			string text = repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL");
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
					item.Valida(text, this);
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
				catch (Exception ex2)
				{
					stringBuilder.AppendLine(string.Format("Parcela {0} inválida:", j + 1));
					stringBuilder.AppendLine(ex2.Message);
				}
			}
			if (text == "Agrícola")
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
			int id = repositorio.Usuarios.ConsultaUsuarioDaSessao()?.Id ?? 0;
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
				List<int> list = (from u in repositorio.UnidadesDeMedida.ListaUnidades()
					where u.Id == item.ItemDeEstoque.IdUnidade || u.IdUnidadeBasica == item.ItemDeEstoque.IdUnidade || (idUnidadeBasicaDoItem.HasValue && u.IdUnidadeBasica == idUnidadeBasicaDoItem) || u.Id == idUnidadeBasicaDoItem
					select u.Id).ToList();
				if (!list.Contains(item.IdUnidadeDeMedida.Value))
				{
					throw new Exception("A unidade de medida " + item.UnidadeDeMedida.Abreviatura + " não é compatível com " + item.ItemDeEstoque.Unidade.Abreviatura + "!");
				}
				FichaDeEstoqueBO fichaDeEstoqueBO = fichasDeEstoque.FirstOrDefault((FichaDeEstoqueBO f) => f.IdItemDeEstoque == item.IdItem.Value && f.IdLocalDeArmazenagem == item.IdLocalDeArmazenagem.Value && f.IdLote == item.Lote?.Id);
				if (fichaDeEstoqueBO == null)
				{
					throw new Exception(string.Format("Ficha de estoque do produto {0} não encontrada!", item.IdItem.Value));
				}
				decimal num = ((item.ItemDeEstoque.Unidade.Multiplo == 0m) ? 1m : item.ItemDeEstoque.Unidade.Multiplo);
				decimal num2 = ((item.IdUnidadeDeMedida.GetValueOrDefault() == item.ItemDeEstoque.IdUnidade && item.IdUnidadeDeMedida.HasValue) ? 1m : (item.UnidadeDeMedida.Multiplo / num));
				FichaDeEstoqueBO.Item item2 = new FichaDeEstoqueBO.Item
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
					IdUsuario = id,
					Multiplo = num2,
					Natureza = "SAIDA",
					NumeroDeVolumes = item.Quantidade,
					NumeroDocumento = "NF " + NumeroNotaFiscal,
					Origem = "Nota Fiscal de Saída",
					QuantidadeMovimento = decimal.Round(item.Quantidade * num2, 2),
					Repositorio = repositorio
				};
				fichaDeEstoqueBO.Itens.Add(item2);
			}
			StringBuilder stringBuilder = new StringBuilder();
			List<EventoBO> list2 = new List<EventoBO>();
			foreach (FichaDeEstoqueBO item3 in fichasDeEstoque)
			{
				try
				{
					List<EventoBO> collection = item3.Recalcula();
					if (collection.Any())
					{
						list2.AddRange(collection);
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
			return list2;
		}

		public List<MovimentoDeEstoqueBO> GeraEntradasEmEstoque()
		{
			List<MovimentoDeEstoqueBO> list = new List<MovimentoDeEstoqueBO>();
			foreach (Item item2 in ItensComIndicacaoDeLocalDeArmazenagem)
			{
				if (!item2.IdItem.HasValue)
				{
					throw new Exception("Item de estoque não informado para " + item2.Especificacoes + "!");
				}
				if (!item2.IdUnidadeDeMedida.HasValue)
				{
					throw new Exception("Unidade de medida não informada para " + item2.Especificacoes + "!");
				}
				if (item2.UnidadeDeMedida.Id != item2.ItemDeEstoque.IdUnidade && (!item2.UnidadeDeMedida.IdUnidadeBasica.HasValue || item2.UnidadeDeMedida.IdUnidadeBasica.Value != item2.ItemDeEstoque.IdUnidade))
				{
					throw new Exception("A unidade de medida " + item2.UnidadeDeMedida.Abreviatura + " não é compatível com " + item2.ItemDeEstoque.Unidade.Abreviatura + "!");
				}
				decimal num;
				num = (((item2.IdUnidadeDeMedida.GetValueOrDefault() == item2.ItemDeEstoque.IdUnidade && item2.IdUnidadeDeMedida.HasValue) ? 1m : item2.UnidadeDeMedida.Multiplo));
				decimal num2 = decimal.Round(item2.Quantidade * num, 2);
				MovimentoDeEstoqueBO item = new MovimentoDeEstoqueBO
				{
					DataEHora = DateTime.Now,
					DataReferencia = DataDeSaida.Date,
					Historico = "NF " + NumeroNotaFiscal + "/" + SerieNotaFiscal.Trim() + " " + NaturezaDeOperacao.Descricao.Trim() + " DE " + Cliente.Nome.Trim(),
					IdItem = item2.IdItem.Value,
					IdLocal = item2.IdLocalDeArmazenagem.Value,
					IdOrigem = Id,
					IdUnidadeDeMedida = item2.ItemDeEstoque.IdUnidade,
					IdUnidadeDeVolume = item2.IdUnidadeDeMedida.Value,
					IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao()?.Id ?? 0,
					Multiplo = num,
					Natureza = "ENTRADA",
					NumeroDeVolumes = item2.Quantidade,
					NumeroDocumento = "NF " + NumeroNotaFiscal,
					IdLote = item2.Lote?.Id,
					Origem = "Nota Fiscal de Saída",
					Quantidade = num2,
					Valor = item2.ValorLiquido,
					CustoMedio = ((num2 == 0m) ? 0m : decimal.Round(item2.ValorLiquido / num2, 4)),
					Repositorio = repositorio
				};
				list.Add(item);
			}
			return list;
		}

		public LancamentoContabilBO ContabilizaSaidasDeEstoque()
		{
			if (IsDevolucao)
			{
				return null;
			}
			LancamentoContabilBO lancamentoContabilBO = new LancamentoContabilBO
			{
				DataReferencia = DataDeSaida.Date,
				Historico = "NF " + NumeroNotaFiscal + "/" + SerieNotaFiscal.Trim() + " " + NaturezaDeOperacao.Descricao.Trim() + " A " + Cliente.Nome.Trim(),
				IdAnoAgricola = (IdAnoAgricola ?? 0),
				IdEmpresa = IdEmpresa,
				IdOrigem = Id,
				Origem = "Baixa de Estoque NF Saída",
				Repositorio = repositorio
			};
			List<Item> list = Itens.Where((Item i) => i.MovimentoDeEstoque != null).ToList();
			foreach (Item item2 in ItensComIndicacaoDeLocalDeArmazenagem)
			{
				NaturezaDeOperacaoBO.RegraDeContabilizacaoBO regraDeContabilizacaoBO = NaturezaDeOperacao.ObtemRegraDeContabilizacao(item2.ItemDeEstoque);
				LancamentoContabilBO.Partida item = new LancamentoContabilBO.Partida
				{
					IdContaContabil = regraDeContabilizacaoBO?.IdContaDebitoMovEstoque ?? (item2.ItemDeEstoque.Cultura?.ContaCmv?.Id ?? ContaCmvGeral.Id),
					IdUnidadeDeNegocios = item2.CodificacaoDoCredito?.IdUnidadeDeNegocio ?? item2.LocalDeArmazenagem.IdUnidadeDeNegocio,
					ValorDebito = item2.MovimentoDeEstoque.Valor
				};
				lancamentoContabilBO.AdicionaPartida(item);
			}
			foreach (Item item3 in list)
			{
				LancamentoContabilBO.Partida item4 = new LancamentoContabilBO.Partida
				{
					IdContaContabil = item3.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
					ValorCredito = item3.MovimentoDeEstoque.Valor
				};
				lancamentoContabilBO.AdicionaPartida(item4);
			}
			lancamentoContabilBO.Valor = lancamentoContabilBO.Debitos.Sum((LancamentoContabilBO.Partida d) => d.ValorDebito.Value);
			lancamentoContabilBO.ConsolidaPartidas();
			lancamentoContabilBO.Valida();
			return lancamentoContabilBO;
		}
	}
}
