# -*- coding: utf-8 -*-
# 计算成绩的平均分
def average(scores):
    total = 0
    for s in scores:
        total = total + s
    return total / len(scores)

name = input("姓名：")
n = int(input("人数："))
scores = []
for i in range(n):
    #********found********
    scores.append(int(input()))
avg = average(scores)
print("学生", name, end=" ")
#********found********
print("平均分", avg)  # 输出平均分
print("最高分", max(scores))
print("完成")
